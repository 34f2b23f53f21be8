namespace SoutezVProgramovani
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.picBoxGame = new System.Windows.Forms.PictureBox();
            this.butLoadNew = new System.Windows.Forms.Button();
            this.butSolve = new System.Windows.Forms.Button();
            this.lblReseni = new System.Windows.Forms.Label();
            this.radioNej = new System.Windows.Forms.RadioButton();
            this.radioSberac = new System.Windows.Forms.RadioButton();
            this.lblEnergie = new System.Windows.Forms.Label();
            this.butRestart = new System.Windows.Forms.Button();
            this.chOchrana = new System.Windows.Forms.CheckBox();
            this.lblNavod = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxGame)).BeginInit();
            this.SuspendLayout();
            // 
            // picBoxGame
            // 
            this.picBoxGame.Location = new System.Drawing.Point(232, 61);
            this.picBoxGame.Name = "picBoxGame";
            this.picBoxGame.Size = new System.Drawing.Size(600, 600);
            this.picBoxGame.TabIndex = 0;
            this.picBoxGame.TabStop = false;
            this.picBoxGame.Paint += new System.Windows.Forms.PaintEventHandler(this.picBoxGame_Paint);
            // 
            // butLoadNew
            // 
            this.butLoadNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.butLoadNew.Location = new System.Drawing.Point(42, 44);
            this.butLoadNew.Name = "butLoadNew";
            this.butLoadNew.Size = new System.Drawing.Size(112, 80);
            this.butLoadNew.TabIndex = 1;
            this.butLoadNew.Text = "Nacist novy";
            this.butLoadNew.UseVisualStyleBackColor = true;
            this.butLoadNew.Click += new System.EventHandler(this.butLoadNew_Click);
            // 
            // butSolve
            // 
            this.butSolve.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.butSolve.Location = new System.Drawing.Point(42, 203);
            this.butSolve.Name = "butSolve";
            this.butSolve.Size = new System.Drawing.Size(111, 48);
            this.butSolve.TabIndex = 2;
            this.butSolve.Text = "Vyres";
            this.butSolve.UseVisualStyleBackColor = true;
            this.butSolve.Click += new System.EventHandler(this.butSolve_Click);
            // 
            // lblReseni
            // 
            this.lblReseni.AutoSize = true;
            this.lblReseni.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblReseni.Location = new System.Drawing.Point(24, 360);
            this.lblReseni.Name = "lblReseni";
            this.lblReseni.Size = new System.Drawing.Size(0, 25);
            this.lblReseni.TabIndex = 3;
            // 
            // radioNej
            // 
            this.radioNej.AutoSize = true;
            this.radioNej.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.radioNej.Location = new System.Drawing.Point(54, 266);
            this.radioNej.Name = "radioNej";
            this.radioNej.Size = new System.Drawing.Size(148, 28);
            this.radioNej.TabIndex = 4;
            this.radioNej.TabStop = true;
            this.radioNej.Text = "Nejkratsi cesta";
            this.radioNej.UseVisualStyleBackColor = true;
            // 
            // radioSberac
            // 
            this.radioSberac.AutoSize = true;
            this.radioSberac.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.radioSberac.Location = new System.Drawing.Point(54, 300);
            this.radioSberac.Name = "radioSberac";
            this.radioSberac.Size = new System.Drawing.Size(88, 28);
            this.radioSberac.TabIndex = 5;
            this.radioSberac.TabStop = true;
            this.radioSberac.Text = "Sberac";
            this.radioSberac.UseVisualStyleBackColor = true;
            // 
            // lblEnergie
            // 
            this.lblEnergie.AutoSize = true;
            this.lblEnergie.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblEnergie.Location = new System.Drawing.Point(869, 71);
            this.lblEnergie.Name = "lblEnergie";
            this.lblEnergie.Size = new System.Drawing.Size(0, 25);
            this.lblEnergie.TabIndex = 6;
            // 
            // butRestart
            // 
            this.butRestart.Location = new System.Drawing.Point(924, 203);
            this.butRestart.Name = "butRestart";
            this.butRestart.Size = new System.Drawing.Size(111, 54);
            this.butRestart.TabIndex = 7;
            this.butRestart.Text = "Restart";
            this.butRestart.UseVisualStyleBackColor = true;
            this.butRestart.Click += new System.EventHandler(this.butRestart_Click);
            // 
            // chOchrana
            // 
            this.chOchrana.AutoSize = true;
            this.chOchrana.Location = new System.Drawing.Point(924, 291);
            this.chOchrana.Name = "chOchrana";
            this.chOchrana.Size = new System.Drawing.Size(186, 17);
            this.chOchrana.TabIndex = 8;
            this.chOchrana.Text = "Ochrana pred smrtelnym pohybem";
            this.chOchrana.UseVisualStyleBackColor = true;
            // 
            // lblNavod
            // 
            this.lblNavod.AutoSize = true;
            this.lblNavod.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblNavod.Location = new System.Drawing.Point(229, 674);
            this.lblNavod.Name = "lblNavod";
            this.lblNavod.Size = new System.Drawing.Size(956, 18);
            this.lblNavod.TabIndex = 9;
            this.lblNavod.Text = "Program se ovládá pomocí kláves WASD, kroužek představuje pacmana. Cílem je se dostat do cíle. Hra jde restartovat kliknutí na tlačítko restart";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1227, 819);
            this.Controls.Add(this.lblNavod);
            this.Controls.Add(this.chOchrana);
            this.Controls.Add(this.butRestart);
            this.Controls.Add(this.lblEnergie);
            this.Controls.Add(this.radioSberac);
            this.Controls.Add(this.radioNej);
            this.Controls.Add(this.lblReseni);
            this.Controls.Add(this.butSolve);
            this.Controls.Add(this.butLoadNew);
            this.Controls.Add(this.picBoxGame);
            this.Name = "Form1";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxGame)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.PictureBox picBoxGame;
        private System.Windows.Forms.Button butLoadNew;
        private System.Windows.Forms.Button butSolve;
        private System.Windows.Forms.Label lblReseni;
        private System.Windows.Forms.RadioButton radioNej;
        private System.Windows.Forms.RadioButton radioSberac;
        private System.Windows.Forms.Label lblEnergie;
        private System.Windows.Forms.Button butRestart;
        private System.Windows.Forms.CheckBox chOchrana;
        private System.Windows.Forms.Label lblNavod;
    }
}
