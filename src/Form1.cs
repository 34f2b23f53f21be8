/*
 * Runs a grid game in WinForms. A level is read from a JSON file, and the player moves a circle
 * with W, A, S and D, spending one energy per step. Food (J) adds its value once, a bomb (B) costs
 * its value once, and a wall (Z) costs its value on every entry; a bomb or wall without a value
 * ends the game. savedJson is the single source of each level: RestartGame parses it into mapa,
 * Start, Cil and the energy fields, and both play and the two searches work on that shared map.
 * LoadData must therefore succeed before Paint or Pohni run, and a search must start from a map
 * RestartGame has just rebuilt, since the searches write their bookkeeping into the cells. The
 * searches push cells onto ted and hand the best path to answers, which Paint draws once as a red
 * line.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SoutezVProgramovani
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Filled from SIRKA and VYSKA by RestartGame; the grid's actual size comes from the PLAN
        /// rows in AddMap.
        /// </summary>
        int Sirka, Vyska;
        /// <summary>
        /// Zero-based cell where the player and both searches begin, converted from the level's
        /// one-based START.
        /// </summary>
        Point Start;
        /// <summary>
        /// Starting energy from START.E; praveEnergie is reset to it on every restart, and the
        /// searches use it as the energy at the start cell.
        /// </summary>
        int Energie;
        Point Cil;
        /// <summary>
        /// Indexed [x, y]: dimension 0 is the column and dimension 1 is the row, so
        /// mapa.GetLength(0) is the width.
        /// </summary>
        Policko[,] mapa;
        SolidBrush pacman = new SolidBrush(Color.Blue);
        SolidBrush V = new SolidBrush(Color.White);
        /// <summary>
        /// Energy the player has right now; Pohni changes it on each step and EnterCell changes it
        /// by the cell's value.
        /// </summary>
        int praveEnergie;
        /// <summary>
        /// Raw text of the loaded level, kept so that a restart or a search can rebuild the map
        /// without opening the file again.
        /// </summary>
        string savedJson;

        Bitmap B = new Bitmap(Properties.Resources.bomb32);
        Bitmap J = new Bitmap(Properties.Resources.cake32);
        Bitmap Z = new Bitmap(Properties.Resources.blackwall32);
        Bitmap CilBitmap = new Bitmap(Properties.Resources.finish32);



        /// <summary>
        /// Player's current cell in grid coordinates; Paint multiplies it by the cell size.
        /// </summary>
        Point Position = new Point();
        /// <summary>
        /// Path stack shared by the searches and TryStep: TryStep pushes accepted cells, and the
        /// search loops pop them on backtrack.
        /// </summary>
        List<Point> ted = new List<Point>();
        /// <summary>
        /// Path handed to Paint. It ends with Cil added after the found path, and Paint clears it
        /// after drawing it once.
        /// </summary>
        List<Point> answers = new List<Point>();
        public Form1()
        {
            InitializeComponent();
            // Key presses go to the focused control, so Pohni is attached to each button, radio
            // button and check box placed directly on the form. RadioButton and CheckBox do not
            // derive from Button, which is why each type is checked separately.
            foreach (var ctrl in this.Controls)
            {
                if (ctrl is Button)
                {
                    (ctrl as Button).KeyDown += Pohni;
                }
                 if (ctrl is RadioButton)
                {
                    (ctrl as RadioButton).KeyDown += Pohni;
                }
                if (ctrl is CheckBox)
                {
                    (ctrl as CheckBox).KeyDown += Pohni;
                }
            }
        }
        /// <summary>
        /// One step per key press. The grid is indexed [x, y], so W and S are bounded by dimension
        /// 1 and A and D by dimension 0. Energy drops by one before EnterCell applies the target
        /// cell's effect.
        /// </summary>
        private void Pohni(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.W && Position.Y - 1 >= 0)
            {
                // EnterCell can change energy and turn food or a bomb into 'V', so both values are
                // saved before the step for the guard below to restore.
                int zaloha = praveEnergie;
                char zalohaZnak = mapa[Position.X, Position.Y - 1].Znak;
                praveEnergie--;
                // false means EnterCell has already restarted the game, so position and labels must
                // not be touched further.
                if (!EnterCell(0, -1))
                    return;
                Position.Y -= 1;
                // With the guard on, a move that leaves no energy is undone unless it lands on the
                // goal, and energy and the entered cell return to their values before the step.
                if (chOchrana.Checked && praveEnergie <= 0 && !(Cil.X == Position.X && Cil.Y == Position.Y))
                {
                    praveEnergie = zaloha; mapa[Position.X, Position.Y].Znak = zalohaZnak; Position.Y += 1;
                }
            }
            if (e.KeyCode == Keys.A && Position.X - 1 >= 0)
            {
                int zaloha = praveEnergie;
                char zalohaZnak = mapa[Position.X - 1, Position.Y].Znak;
                praveEnergie--;
                if (!EnterCell(-1, 0))
                    return;
                Position.X -= 1;
                if (chOchrana.Checked && praveEnergie <= 0 && !(Cil.X == Position.X && Cil.Y == Position.Y))
                {
                    praveEnergie = zaloha; mapa[Position.X, Position.Y].Znak = zalohaZnak; Position.X += 1;
                }
            }
            if (e.KeyCode == Keys.S && Position.Y + 1 < mapa.GetLength(1))
            {
                int zaloha = praveEnergie;
                char zalohaZnak = mapa[Position.X, Position.Y + 1].Znak;
                praveEnergie--;
                if (!EnterCell(0, +1))
                    return;
                Position.Y += 1;
                if (chOchrana.Checked && praveEnergie <= 0 && !(Cil.X == Position.X && Cil.Y == Position.Y))
                {
                    praveEnergie = zaloha; mapa[Position.X, Position.Y].Znak = zalohaZnak; Position.Y -= 1;
                }
            }
            if (e.KeyCode == Keys.D && Position.X + 1 < mapa.GetLength(0))
            {
                int zaloha = praveEnergie;
                char zalohaZnak = mapa[Position.X + 1, Position.Y].Znak;
                praveEnergie--;
                if (!EnterCell(+1, 0))
                    return;
                Position.X += 1;
                if (chOchrana.Checked && praveEnergie <= 0 && !(Cil.X == Position.X && Cil.Y == Position.Y))
                {
                    praveEnergie = zaloha; mapa[Position.X, Position.Y].Znak = zalohaZnak; Position.X -= 1;
                }
            }
            // The goal is checked before energy, so a step that reaches the goal with exactly the
            // last point of energy still wins. Example: energy 1, step onto a plain goal cell,
            // energy 0, guard skipped because the cell is the goal, win shown.
            if (Cil.X == Position.X && Cil.Y == Position.Y)
            {
                MessageBox.Show("Vyhral jsi", "Vyhra", MessageBoxButtons.OK);
                RestartGame();

            }
            // Also reached when a bomb or wall cost pushed energy below zero. With the guard on,
            // such a step has already been undone unless it landed on the goal.
            if (praveEnergie <= 0)
            {
                MessageBox.Show("Dosla ti energie", "Prohra", MessageBoxButtons.OK);
                RestartGame();
            }

            // Runs after any restart above, so the label and picture show the restored state.
            lblEnergie.Text = "Tvoje energie: " + praveEnergie;
            picBoxGame.Invalidate();

        }

        public void RestartGame()
        {
            // The level is parsed again on every call, so all eaten food and used bombs return. A
            // missing property fails at run time through the dynamic binder.
            dynamic level = JsonConvert.DeserializeObject(savedJson);
            Sirka = (int)level.SIRKA;
            Vyska = (int)level.VYSKA;
            // Level coordinates are one-based; the grid is zero-based. Example: START X 1, Y 3
            // becomes Point(0, 2).
            Start = new Point((int)level.START.X - 1, (int)level.START.Y - 1);
            Cil = new Point((int)level.CIL.X - 1, (int)level.CIL.Y - 1);
            Energie = (int)level.START.E;
            // A new array replaces the old one, which also clears NumberOfFood, Visited and Taken
            // left in the cells by an earlier search.
            AddMap(level.PLAN.ToObject<string[]>());
            praveEnergie = Energie;
            Position = new Point(Start.X, Start.Y);
            lblNavod.Text = "Program se ovládá pomocí kláves WASD, kroužek představuje pacmana." +
                "\r\nCílem je se dostat do cíle.Hra jde restartovat kliknutí na tlačítko" +
                "\r\n restart a zapnout ochranu před smrtelným pohybem pomoci checkboxu.\r\n Lze také najít nejkratší cestu a také cestu pro nejvetsi sber energii.";
            lblEnergie.Text = "Tvoje energie: " + praveEnergie;
            picBoxGame.Invalidate();

        }

        /// <summary>
        /// x and y are offsets from Position, which the caller has not moved yet. The caller has
        /// already taken the one-point step cost. Example: energy 5, step onto a cell "J3" gives 4
        /// in Pohni and 7 here, and the cell becomes 'V'. A step onto "Z2" gives 4 and then 2, and
        /// the wall stays.
        /// </summary>
        public bool EnterCell(int x, int y)
        {


            // Cells with any other character, including 'V', change nothing here.
            switch (mapa[Position.X + x, Position.Y + y].Znak)
            {
                case 'J':

                    praveEnergie += mapa[Position.X + x, Position.Y + y].Hodnota;
                    mapa[Position.X + x, Position.Y + y].Znak = 'V';
                    break;
                case 'B':
                    if (mapa[Position.X + x, Position.Y + y].Hodnota == -1)
                    {
                        MessageBox.Show("Slapl jsi na nekoneckou bombu", "Prohra", MessageBoxButtons.OK);
                        RestartGame();
                        // Returns right after the restart, so the caller must not move Position or
                        // read the old cell again.
                        return false;
                    }
                    praveEnergie -= mapa[Position.X + x, Position.Y + y].Hodnota;
                    mapa[Position.X + x, Position.Y + y].Znak = 'V';
                    break;
                case 'Z':
                    if (mapa[Position.X + x, Position.Y + y].Hodnota == -1)
                    {
                        MessageBox.Show("Sel jsi na nekonecnou zed", "Prohra", MessageBoxButtons.OK);
                        RestartGame();
                        return false;
                    }
                    praveEnergie -= mapa[Position.X + x, Position.Y + y].Hodnota;
                    break;


            }
            return true;
        }

        public void LoadData()
        {
            try
            {
                // If the dialog is not confirmed, a close of the form is requested.
                OpenFileDialog SourceFile = new OpenFileDialog();
                if (SourceFile.ShowDialog() != DialogResult.OK)
                    Close();
                // The whole file is read as text into savedJson; parsing happens only in
                // RestartGame.
                using (StreamReader reader = new StreamReader(SourceFile.OpenFile()))
                {
                    savedJson = reader.ReadToEnd();
                }
                RestartGame();
            }
            catch
            {
                // Any exception while opening, reading or parsing the level ends up here and
                // closes the form.
                Close();
            }
            

        }



        private void Form1_Load(object sender, EventArgs e)
        {
            LoadData();
            // Sets the start position and energy once more after LoadData, then requests the first
            // paint of the loaded grid.
            Position = new Point(Start.X, Start.Y);
            praveEnergie = Energie;
            picBoxGame.Invalidate();

        }

        public void AddMap(string[] map)
        {
            // The width is the number of comma-separated entries in the first row and the height
            // is the number of rows, so all rows are expected to be as wide as the first one.
            mapa = new Policko[map[0].Split(',').Count(), map.Length];
            for (int y = 0; y < map.Length; y++)
            {
                string[] radek = map[y].Split(',');
                for (int x = 0; x < radek.Length; x++)
                {
                    // A one-character entry has no value and gets Hodnota -1, which EnterCell and
                    // TryStep treat as an endless bomb or wall. Example: "V" becomes ('V', -1).
                    if (radek[x].Length == 1)
                        mapa[x, y] = new Policko(radek[x][0], -1);
                    else
                    {
                        
                        // Only the character at index 1 is read, so values run from 0 to 9.
                        // Example: "B3" becomes ('B', 3). A non-digit there makes Convert throw.
                        mapa[x, y] = new Policko(radek[x][0], Convert.ToInt32(radek[x][1].ToString()));
                    }
                }
            }
        }

        private void picBoxGame_Paint(object sender, PaintEventArgs e)
        {
            // pomer is the side of one square cell in pixels, chosen so the larger grid dimension
            // fills the picture box width. Example: width 600 and a 20 by 15 grid give 30.
            int pomer = 30;
            if (mapa.GetLength(0) > mapa.GetLength(1))
            {
                pomer = picBoxGame.Width / mapa.GetLength(0);
            }
            else
            {
                pomer = picBoxGame.Width / mapa.GetLength(1);

            }
            // The text size scales with the cell. Example: pomer 30 gives 30 * 15 / 50 = 9 points.
            Font myFont = new Font("Tahoma", pomer * 15 / 50);
            for (int y = 0; y < mapa.GetLength(1); y++)
            {
                for (int x = 0; x < mapa.GetLength(0); x++)
                {
                    // Cells with characters other than these four are not drawn and show the
                    // picture box background.
                    switch (mapa[x, y].Znak)
                    {
                        case 'V':
                            e.Graphics.FillRectangle(V, new Rectangle(x * pomer, y * pomer, pomer, pomer));
                            break;
                        case 'B':
                            e.Graphics.DrawImage(B, new Rectangle(x * pomer, y * pomer, pomer, pomer));
                            // A value of -1 means endless, so no number is written. Numbers start
                            // a quarter cell in from the corner, and wall numbers are white so
                            // they show on the dark wall image.
                            if (mapa[x, y].Hodnota != -1)

                                e.Graphics.DrawString(mapa[x, y].Hodnota.ToString(), myFont, Brushes.Black, x * pomer + pomer / 4, y * pomer + pomer / 4);
                            break;
                        case 'Z':
                            e.Graphics.DrawImage(Z, new Rectangle(x * pomer, y * pomer, pomer, pomer));
                            if (mapa[x, y].Hodnota != -1)
                                e.Graphics.DrawString(mapa[x, y].Hodnota.ToString(), myFont, Brushes.White, x * pomer + pomer / 4, y * pomer + pomer / 4);
                            break;
                        case 'J':
                            e.Graphics.DrawImage(J, new Rectangle(x * pomer, y * pomer, pomer, pomer));
                            if (mapa[x, y].Hodnota != -1)
                                e.Graphics.DrawString(mapa[x, y].Hodnota.ToString(), myFont, Brushes.Black, x * pomer + pomer / 4, y * pomer + pomer / 4);
                            break;

                    }
                }
            }
            myFont.Dispose();

            // The goal and then the player are drawn after the grid, so they stay visible on top
            // of the cell images.
            e.Graphics.DrawImage(CilBitmap, new Rectangle(Cil.X*pomer, Cil.Y * pomer, pomer, pomer));
            e.Graphics.FillEllipse(pacman, new Rectangle(Position.X * pomer, Position.Y * pomer, pomer, pomer));
            if (answers.Count != 0)
            {
                // Stops at Count - 2 because the last entry repeats the goal the path already ends
                // with. Example: four path cells plus Cil give five entries, so i runs 0 to 2 and
                // draws three segments through all four cells.
                for (int i = 0; i < answers.Count - 2; i++)
                {
                    e.Graphics.DrawLine(Pens.Red, new Point(answers[i].X * pomer + pomer / 2, answers[i].Y * pomer + pomer / 2), new Point(answers[i + 1].X * pomer + pomer / 2, answers[i + 1].Y * pomer + pomer / 2));
                }
                // The path is cleared as soon as it has been drawn, so the next repaint, such as
                // the one after a key press, no longer shows it.
                answers = new List<Point>();
            }
        }

        private void butLoadNew_Click(object sender, EventArgs e)
        {
            LoadData();
            Position = new Point(Start.X, Start.Y);
            picBoxGame.Invalidate();
        }
      
        private void PohniSe(object sender, EventArgs e)
        {
           
        }

        private void butSolve_Click(object sender, EventArgs e)
        {
            // Both lists start empty so the search stack and the drawn path hold nothing from an
            // earlier run.
            ted = new List<Point>();
            answers = new List<Point>();
            // Rebuilds the map before searching, because the searches depend on fresh cell fields;
            // this also resets the player's game.
            RestartGame();
            // With neither option checked, no search runs and only a repaint follows.
            if (radioNej.Checked)
                FastestRoute();
            else if (radioSberac.Checked)
                TheBestEnergy();

            picBoxGame.Invalidate();
        }

        /// <summary>
        /// Depth-first search using ted as the path stack and MyValue as the energy at its top.
        /// Neighbours are tried left, right, up, down; the first one TryStep accepts becomes the new
        /// top. When none is accepted, the top is popped and its effect on MyValue undone. Each
        /// arrival at the goal whose stored energy beats the best so far copies the whole path. The
        /// search writes its state into the map cells, so it must run on a freshly built map.
        /// </summary>
        public void TheBestEnergy()
        {
            List<Point> newList = new List<Point>();
            // -1 means no arrival at the goal has been recorded yet.
            int NejlepE = -1;
            ted.Add(new Point(Start.X, Start.Y));
            // Seeding the start cell with the start energy means TryStep lets a path come back to
            // the start only with more energy than it began with.
            mapa[Start.X, Start.Y].NumberOfFood = Energie;
            Point tedLast = ted.Last();
            // MyValue always follows the NumberOfFood TryStep stores for the top cell. Example:
            // MyValue 5 steps onto fresh food of 3; TryStep stores 5 - 1 + 3 = 7, and the branch
            // below makes 4 and then 7.
            int MyValue = Energie;
            do
            {
                tedLast = ted.Last();
                // Reaching the goal does not end the branch: the loop goes on expanding from the
                // goal, because a longer path through it may gather more energy.
                if (tedLast.X == Cil.X && tedLast.Y == Cil.Y)
                {
                    if (NejlepE == -1)
                    {
                        newList = new List<Point>(ted);
                        NejlepE = mapa[ted.Last().X, ted.Last().Y].NumberOfFood;
                    }
                    // Keeps only a strictly higher energy, so among equal results the first path
                    // found stays.
                    if (NejlepE < mapa[ted.Last().X, ted.Last().Y].NumberOfFood)
                    {
                        newList = new List<Point>(ted);
                        NejlepE = mapa[ted.Last().X, ted.Last().Y].NumberOfFood;
                    }
                     
                }  
                if (tedLast.X - 1 >= 0)
                    if (TryStep(tedLast, -1, 0, MyValue))
                    {
                        MyValue--;
                        tedLast = ted.Last();
                        switch (mapa[tedLast.X, tedLast.Y].Znak)
                        {
                            case 'J':
                                // The value counts only when this is the cell's sole place on the
                                // path; a repeat entry was judged as empty by TryStep and gets no
                                // value here.
                                if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue += mapa[tedLast.X, tedLast.Y].Hodnota;
                                break;
                            case 'B':
                                if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                break;
                            case 'Z':
                                // Walls charge their value on every entry, matching the arrival
                                // energy TryStep stored.
                                MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                break;
                        }
                        // Restarts the loop from the new top, so the remaining directions from the
                        // old cell are tried only after this branch is popped.
                        continue;
                    }
                if (tedLast.X + 1 < mapa.GetLength(0))
                    if (TryStep(tedLast, 1, 0, MyValue))
                    {
                        MyValue--;
                        tedLast = ted.Last();
                        switch (mapa[tedLast.X, tedLast.Y].Znak)
                        {
                            case 'J':
                                if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue += mapa[tedLast.X, tedLast.Y].Hodnota;
                                break;
                            case 'B':
                                if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                break;
                            case 'Z':
                                MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                break;
                        }
                        continue;
                    }
                if ((tedLast.Y - 1 >= 0))
                    if (TryStep(tedLast, 0, -1, MyValue))
                    {
                        MyValue--;
                        tedLast = ted.Last();
                        switch (mapa[tedLast.X, tedLast.Y].Znak)
                        {
                            case 'J':
                                if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue += mapa[tedLast.X, tedLast.Y].Hodnota;
                                break;
                            case 'B':
                                if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                break;
                            case 'Z':
                                MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                break;
                        }
                        continue;
                    }
                if ((tedLast.Y + 1 < mapa.GetLength(1)))
                    if (TryStep(tedLast, 0, +1, MyValue))
                    {
                        MyValue--;
                        tedLast = ted.Last();
                        switch (mapa[tedLast.X, tedLast.Y].Znak)
                        {
                            case 'J':
                                if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue += mapa[tedLast.X, tedLast.Y].Hodnota;
                                break;
                            case 'B':
                                if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                break;
                            case 'Z':
                                MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                break;
                        }
                        continue;
                    }

                // Releasing Taken when its only occurrence on the path is popped lets another
                // branch collect this food or bomb again.
                switch (mapa[tedLast.X, tedLast.Y].Znak)
                {
                    case 'J':
                        if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) mapa[tedLast.X, tedLast.Y].Taken = false;
                        break;
                    case 'B':
                        if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) mapa[tedLast.X, tedLast.Y].Taken = false;
                        break;

                }



                // Undoes the step cost and the cell's value, mirroring the push branches, so
                // MyValue returns to the energy of the cell below. Example: leaving a first-visit
                // food of 3 from 7 gives 7 + 1 - 3 = 5.
                MyValue++;
                switch (mapa[tedLast.X, tedLast.Y].Znak)
                {
                    case 'J':
                        if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;

                        break;
                    case 'B':
                        if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue += mapa[tedLast.X, tedLast.Y].Hodnota;

                        break;
                    case 'Z':
                        MyValue += mapa[tedLast.X, tedLast.Y].Hodnota;
                        break;

                }
                // NumberOfFood is not reset on pop: it stays as the best energy this cell was
                // entered with and blocks later entries that bring no more.
                ted.RemoveAt(ted.Count - 1);
            } while (ted.Count != 0);
            if (NejlepE == -1)
            {
                lblReseni.Text = "Reseni neexistuje";
            }
            else
            {
                // The energy shown is read from the goal cell after the search ends, not from
                // NejlepE.
                int MaxFood = mapa[newList.Last().X, newList.Last().Y].NumberOfFood;
                // Cil is added after a path that already ends at the goal; Paint skips this
                // repeat.
                newList.Add(Cil);
                lblReseni.Text = "Sberac: " + MaxFood;
                answers = new List<Point>(newList);

            }
        }

        /// <summary>
        /// Same search as TheBestEnergy, except that a branch ends as soon as it reaches the goal
        /// and the kept path is the one with the fewest entries. Energy pruning in TryStep still
        /// decides which cells are entered.
        /// </summary>
        public void FastestRoute()
        {
            // An empty list means no path to the goal has been found yet.
            List<Point> newList = new List<Point>();
            ted.Add(new Point(Start.X, Start.Y));
            mapa[Start.X, Start.Y].NumberOfFood = Energie;
            Point tedLast = ted.Last();
            int MyValue = Energie;
            do
            {
                tedLast = ted.Last();
                // Unlike TheBestEnergy, the goal ends the branch: the path is recorded if it has
                // fewer entries, and the goal is popped at once.
                if (tedLast.X == Cil.X && tedLast.Y == Cil.Y)
                {
                    if (newList.Count == 0)
                    {
                        newList = new List<Point>(ted);
                    }
                    else if (newList.Count > ted.Count)
                        newList = new List<Point>(ted);
                    // Here Taken is released without checking how often the goal occurs on the
                    // path.
                    switch (mapa[tedLast.X, tedLast.Y].Znak)
                    {
                        case 'J':
                            mapa[tedLast.X, tedLast.Y].Taken = false;
                            break;
                        case 'B':
                            mapa[tedLast.X, tedLast.Y].Taken = false;
                            break;

                    }
                    // Same undo as on an ordinary pop, so MyValue returns to the energy of the
                    // cell below the goal.
                    MyValue++; 
                    switch (mapa[tedLast.X, tedLast.Y].Znak)
                    {
                        case 'J':
                            if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                            break;
                        case 'B':
                            if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue += mapa[tedLast.X, tedLast.Y].Hodnota;

                            break;
                        case 'Z':
                            MyValue += mapa[tedLast.X, tedLast.Y].Hodnota;
                            break;

                    }
                    ted.RemoveAt(ted.Count - 1);
                }
                else
                {
                    // The directions are tried in the same order as in TheBestEnergy, so among
                    // equally short paths the one found first is kept.
                    if (tedLast.X - 1 >= 0)
                        if (TryStep(tedLast, -1, 0, MyValue))
                        {
                            MyValue--;
                            tedLast = ted.Last();
                            switch (mapa[tedLast.X, tedLast.Y].Znak)
                            {
                                case 'J':
                                    if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue += mapa[tedLast.X, tedLast.Y].Hodnota;
                                    break;
                                case 'B':
                                    if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                    break;
                                case 'Z':
                                    MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                    break;
                            }
                            continue;
                        }
                    if (tedLast.X + 1 < mapa.GetLength(0))
                        if (TryStep(tedLast, 1, 0, MyValue))
                        {
                            MyValue--;
                            tedLast = ted.Last();
                            switch (mapa[tedLast.X, tedLast.Y].Znak)
                            {
                                case 'J':
                                    if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue += mapa[tedLast.X, tedLast.Y].Hodnota;
                                    break;
                                case 'B':
                                    if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                    break;
                                case 'Z':
                                    MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                    break;
                            }
                            continue;
                        }
                    if ((tedLast.Y - 1 >= 0))
                        if (TryStep(tedLast, 0, -1, MyValue))
                        {
                            MyValue--;
                            tedLast = ted.Last();
                            switch (mapa[tedLast.X, tedLast.Y].Znak)
                            {
                                case 'J':
                                    if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue += mapa[tedLast.X, tedLast.Y].Hodnota;
                                    break;
                                case 'B':
                                    if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                    break;
                                case 'Z':
                                    MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                    break;
                            }
                            continue;
                        }
                    if ((tedLast.Y + 1 < mapa.GetLength(1)))
                        if (TryStep(tedLast, 0, +1, MyValue))
                        {
                            MyValue--;
                            tedLast = ted.Last();
                            switch (mapa[tedLast.X, tedLast.Y].Znak)
                            {
                                case 'J':
                                    if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue += mapa[tedLast.X, tedLast.Y].Hodnota;
                                    break;
                                case 'B':
                                    if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                    break;
                                case 'Z':
                                    MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                                    break;
                            }
                            continue;
                        }

                    switch (mapa[tedLast.X, tedLast.Y].Znak)
                    {
                        case 'J':
                            if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) mapa[tedLast.X, tedLast.Y].Taken = false;
                            break;
                        case 'B':
                            if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) mapa[tedLast.X, tedLast.Y].Taken = false;
                            break;

                    }

                    MyValue++;
                    switch (mapa[tedLast.X, tedLast.Y].Znak)
                    {
                        case 'J':
                            if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue -= mapa[tedLast.X, tedLast.Y].Hodnota;
                            break;
                        case 'B':
                            if (ted.Where(r => r.X == tedLast.X && r.Y == tedLast.Y).Count() == 1) MyValue += mapa[tedLast.X, tedLast.Y].Hodnota;
                            break;
                        case 'Z':
                            MyValue += mapa[tedLast.X, tedLast.Y].Hodnota;
                            break;

                    }
                    ted.RemoveAt(ted.Count - 1);
                }
            } while (ted.Count != 0);

            // Empty here means the goal was never pushed under the energy rules in TryStep.
            if (newList.Count == 0)
            {
                lblReseni.Text = "Reseni neexistuje";
            }
            else
            {
                newList.Add(Cil);
                // Subtracts the start entry and the repeated goal, so the label shows the number
                // of steps. Example: start and goal next to each other give [start, goal, Cil],
                // three entries, one step.
                lblReseni.Text = "Nejkratsi cesta: " + (newList.Count - 2);
                answers = new List<Point>(newList);
            }

        }

        /// <summary>
        /// Decides whether the search may step from position by (x, y) with energy myValue. On
        /// success it pushes the target onto ted, stores the arrival energy in NumberOfFood and the
        /// path length in Visited, and returns true; on refusal nothing changes. Callers check the
        /// grid bounds first.
        /// </summary>
        public bool TryStep(Point position, int x, int y, int myValue)
        {
            switch (mapa[position.X + x, position.Y + y].Znak)
            {
                case 'V':
                    // An empty cell is entered only if the arrival energy myValue - 1 is at least
                    // 0 and strictly above what the cell already holds. Example: stored 3 and
                    // myValue 5 give 4, accepted and stored; myValue 4 gives 3, refused.
                    if (mapa[position.X + x, position.Y + y].NumberOfFood + 1 < myValue && myValue - 1 >= 0)
                    {
                        mapa[position.X + x, position.Y + y].NumberOfFood = myValue - 1;
                        ted.Add(new Point(position.X + x, position.Y + y));
                        mapa[position.X + x, position.Y + y].Visited = ted.Count;
                        return true;
                    }

                    return false;
                case 'Z':
                    // A wall's cost is paid on every entry, so arrival energy is myValue - 1 -
                    // Hodnota and must not be negative. Example: myValue 6 and a wall of 2 give
                    // arrival 3. An endless wall is never entered.
                    if ((myValue - 1 - mapa[position.X + x, position.Y + y].Hodnota >= 0))
                        if ((mapa[position.X + x, position.Y + y].Hodnota != -1) &
                            (mapa[position.X + x, position.Y + y].Visited == -1 ||
                            (mapa[position.X + x, position.Y + y].NumberOfFood + 1 + mapa[position.X + x, position.Y + y].Hodnota < myValue)))
                        {
                            mapa[position.X + x, position.Y + y].NumberOfFood = myValue - 1 - mapa[position.X + x, position.Y + y].Hodnota;
                            ted.Add(new Point(position.X + x, position.Y + y));
                            mapa[position.X + x, position.Y + y].Visited = ted.Count;

                            return true;
                        }
                    return false;
                case 'J':
                    // Refuses any step onto food once the cell being left already occurs more than
                    // twice on the path.
                    if (ted.Where(r => r.X == position.X && r.Y == position.Y).Count() > 2)
                        return false;
                    // Food already taken on this path gives no energy, so the cell is judged like an
                    // empty one.
                    if (mapa[position.X + x, position.Y + y].Taken)
                    {
                        if (mapa[position.X + x, position.Y + y].NumberOfFood + 1 < myValue && myValue - 1 >= 0)
                        {
                            mapa[position.X + x, position.Y + y].NumberOfFood = myValue - 1;
                            ted.Add(new Point(position.X + x, position.Y + y));
                            mapa[position.X + x, position.Y + y].Visited = ted.Count;
                            return true;
                        }
                        return false;
                    }
                    // Fresh food is entered when the arrival energy myValue - 1 + Hodnota is not
                    // negative, and the cell is either marked -1 in Visited or reached with more
                    // energy than stored. Example: stored 7 and food of 3: myValue 5 gives 7,
                    // refused; myValue 6 gives 8, accepted.
                    if ((myValue - 1 + mapa[position.X + x, position.Y + y].Hodnota >= 0))
                        if (mapa[position.X + x, position.Y + y].Visited == -1 ||
                            ((mapa[position.X + x, position.Y + y].Hodnota != -1) &
                            (mapa[position.X + x, position.Y + y].NumberOfFood + 1 - mapa[position.X + x, position.Y + y].Hodnota < myValue))
                            )
                        {
                            mapa[position.X + x, position.Y + y].NumberOfFood = myValue - 1 + mapa[position.X + x, position.Y + y].Hodnota;
                            ted.Add(new Point(position.X + x, position.Y + y));
                            mapa[position.X + x, position.Y + y].Visited = ted.Count;

                            // Taken stays set until this cell's last occurrence is popped, so a
                            // later step onto it along the same path is judged as empty.
                            mapa[position.X + x, position.Y + y].Taken = true;

                            return true;
                        }
                    return false;
                case 'B':

                    // A bomb already taken on this path costs nothing more, so only the plain step
                    // is checked. An endless bomb is never entered.
                    if (mapa[position.X + x, position.Y + y].Taken)
                    {
                        // Entered when myValue - 1 is strictly above what the cell holds, without
                        // a separate check that it is not negative.
                        if (mapa[position.X + x, position.Y + y].NumberOfFood + 1 < myValue)
                        {
                            mapa[position.X + x, position.Y + y].NumberOfFood = myValue - 1;
                            ted.Add(new Point(position.X + x, position.Y + y));
                            mapa[position.X + x, position.Y + y].Visited = ted.Count;
                            return true;
                        }
                        return false;
                    }
                    // Arrival energy is myValue - 1 - Hodnota, as for walls. Example: myValue 6
                    // and a bomb of 2 give 3. Taken then makes later steps onto this bomb along
                    // the same path cost only the step.
                    if ((myValue - 1 - mapa[position.X + x, position.Y + y].Hodnota >= 0))
                        if ((mapa[position.X + x, position.Y + y].Hodnota != -1) &
                            (mapa[position.X + x, position.Y + y].Visited == -1 ||
                            (mapa[position.X + x, position.Y + y].NumberOfFood + 1 + mapa[position.X + x, position.Y + y].Hodnota < myValue))
                            )
                        {
                            mapa[position.X + x, position.Y + y].NumberOfFood = myValue - 1 - mapa[position.X + x, position.Y + y].Hodnota;
                            ted.Add(new Point(position.X + x, position.Y + y));
                            mapa[position.X + x, position.Y + y].Visited = ted.Count;
                            mapa[position.X + x, position.Y + y].Taken = true;
                            return true;
                        }
                    return false;


            }
            // Cells with any other character are never entered by the search.
            return false;
        }

        private void butRestart_Click(object sender, EventArgs e)
        {
            // Rebuilds the map from savedJson and resets position and energy, then repaints.
            RestartGame();
            picBoxGame.Invalidate();
        }
    }
}
