/*
 * xUnit tests that drive a live Form1 entirely through reflection. Nacti writes a level's JSON
 * into the private savedJson and calls RestartGame. Stiskni and Klikni raise the protected
 * OnKeyDown and OnClick handlers, and Vykresli runs the paint handler into a bitmap. The tests
 * then read private fields such as praveEnergie, Position, mapa and the labels. Each test builds
 * its own form and timer, and tests run one at a time, so one test's timer never closes another
 * test's message boxes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SoutezVProgramovani;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SoutezVProgramovani.Tests
{
    /// <summary>
    /// Drives a real Form1 as Program starts it, with the level handed in as the JSON text that
    /// LoadData would read. A timer closes every message box and records its caption.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// Binding flags for the private and protected instance members that every reflection
        /// helper looks up.
        /// </summary>
        const BindingFlags Privatni = BindingFlags.NonPublic | BindingFlags.Instance;
        // The shipped sample level src/level.json, the one of ../shared/JOBS.md.
        static readonly string Ukazka = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "level.json"));

        Form1 form = new Form1();
        List<string> zpravy = new List<string>();
        /// <summary>
        /// A Forms timer ticks on the UI thread while a modal message box pumps messages, so it can
        /// close the box that would otherwise block the test.
        /// </summary>
        Timer zavirac = new Timer { Interval = 50 };

        public Form1Tests()
        {
            zavirac.Tick += (s, e) =>
            {
                // The ToList snapshot is needed because closing a form changes OpenForms during
                // enumeration; the main form is skipped so only pop-ups are closed.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                {
                    // A box's Text is its caption, so zpravy ends up holding outcomes such as
                    // "Vyhra" or "Prohra" in the order they appeared.
                    zpravy.Add(box.Text);
                    box.Close();
                }
            };
            zavirac.Start();
        }

        public void Dispose()
        {
            zavirac.Dispose();
            form.Dispose();
        }

        /// <summary>
        /// Builds a level whose coordinates are 1-based and whose plan rows are comma-separated
        /// tokens. For example, Uroven(3, 1, 2, 1, 1, 3, 1, "B1,V,V") is one row of three cells,
        /// with the start in column 2, energy 1, and the goal in column 3.
        /// </summary>
        static string Uroven(int sirka, int vyska, int x, int y, int e, int cilX, int cilY, params string[] plan)
        {
            return "{ \"SIRKA\": " + sirka + ", \"VYSKA\": " + vyska + ", \"START\": { \"X\": " + x + ", \"Y\": " + y + ", \"E\": " + e +
                " }, \"CIL\": { \"X\": " + cilX + ", \"Y\": " + cilY + " }, \"PLAN\": [ \"" + string.Join("\", \"", plan) + "\" ] }";
        }

        void Nacti(string json)
        {
            // Setting savedJson first makes RestartGame build the level from this text, with no
            // file involved.
            typeof(Form1).GetField("savedJson", Privatni).SetValue(form, json);
            form.RestartGame();
        }

        T Pole<T>(string jmeno)
        {
            return (T)typeof(Form1).GetField(jmeno, Privatni).GetValue(form);
        }

        int Energie { get { return Pole<int>("praveEnergie"); } }
        Point Pozice { get { return Pole<Point>("Position"); } }
        Policko Bunka(int x, int y) { return Pole<Policko[,]>("mapa")[x, y]; }
        string Text(string label) { return Pole<Label>(label).Text; }

        void Stiskni(Control ovladac, Keys k)
        {
            // Raises the control's KeyDown event just as a real key press would, so the same
            // routing is exercised whichever control has focus.
            typeof(Control).GetMethod("OnKeyDown", Privatni).Invoke(ovladac, new object[] { new KeyEventArgs(k) });
        }

        void Stiskni(params Keys[] klavesy)
        {
            foreach (Keys k in klavesy)
                Stiskni(Pole<Control>("butSolve"), k);
        }

        void Klikni(string tlacitko)
        {
            typeof(Control).GetMethod("OnClick", Privatni).Invoke(Pole<Control>(tlacitko), new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Renders the paint handler's output into an offscreen square of the box's width, with a
        /// null sender.
        /// </summary>
        Bitmap Vykresli()
        {
            int strana = Pole<PictureBox>("picBoxGame").Width;
            Bitmap obraz = new Bitmap(strana, strana);
            using (Graphics g = Graphics.FromImage(obraz))
                typeof(Form1).GetMethod("picBoxGame_Paint", Privatni).Invoke(form, new object[] { null, new PaintEventArgs(g, new Rectangle(0, 0, strana, strana)) });
            return obraz;
        }

        [Fact]
        public void Job1_LoadedLevelIsDrawnWithTheCircleAtTheStart()
        {
            Nacti(Ukazka);
            Assert.Equal("Tvoje energie: 6", Text("lblEnergie"));
            // Five columns fill the box width; the circle fills cell (0, 0).
            int bunka = Pole<PictureBox>("picBoxGame").Width / 5;
            Bitmap obraz = Vykresli();
            // Blue at the centre of cell (0, 0) is the player's circle, and the centre of cell (0,
            // 1) below it stays white.
            Assert.Equal(Color.Blue.ToArgb(), obraz.GetPixel(bunka / 2, bunka / 2).ToArgb());
            Assert.Equal(Color.White.ToArgb(), obraz.GetPixel(bunka / 2, bunka * 3 / 2).ToArgb());
        }

        [Fact]
        public void Job1And5_CancelledFileDialogClosesTheWindow()
        {
            // When the load dialog ends without a file, the form disposes itself.
            Klikni("butLoadNew");
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void Job2_EveryKindOfControlRoutesWasdToOneStep()
        {
            Nacti(Ukazka);
            // Keys sent to a button, a radio button and a check box each move one step: S, S, D
            // goes from (0, 0) to (1, 2), and the three steps cost 6 - 3 = 3.
            Stiskni(Pole<Control>("butRestart"), Keys.S);
            Stiskni(Pole<Control>("radioNej"), Keys.S);
            Stiskni(Pole<Control>("chOchrana"), Keys.D);
            Assert.Equal(new Point(1, 2), Pozice);
            Assert.Equal("Tvoje energie: 3", Text("lblEnergie"));
        }

        [Fact]
        public void Job3_GuardUndoesAFatalMoveButNotOneOntoTheGoal()
        {
            Nacti(Uroven(3, 1, 2, 1, 1, 3, 1, "B1,V,V"));
            Pole<CheckBox>("chOchrana").Checked = true;
            // Stepping left onto the endless bomb would be fatal, so the guard puts everything
            // back: position, energy, the bomb itself, and no message is shown.
            Stiskni(Keys.A);
            Assert.Equal(new Point(1, 0), Pozice);
            Assert.Equal(1, Energie);
            Assert.Equal('B', Bunka(0, 0).Znak);
            Assert.Empty(zpravy);
            // Moving right onto the goal still spends the last unit of energy, but it is a win and
            // the guard leaves it alone.
            Stiskni(Keys.D);
            Assert.Equal(new[] { "Vyhra" }, zpravy);
        }

        [Fact]
        public void Job4_RestartRebuildsTheLevelAndTheLabel()
        {
            Nacti(Ukazka);
            Stiskni(Keys.D, Keys.D);
            // The J at (2, 0) was eaten and became V; the restart must rebuild it from savedJson.
            Assert.Equal('V', Bunka(2, 0).Znak);
            Klikni("butRestart");
            Assert.Equal(new Point(0, 0), Pozice);
            Assert.Equal('J', Bunka(2, 0).Znak);
            Assert.Equal("Tvoje energie: 6", Text("lblEnergie"));
        }

        [Fact]
        public void Job6_ShortestRouteIsWrittenAndDrawnInRed()
        {
            Nacti(Ukazka);
            Stiskni(Keys.D);
            // Solving first restarts the game, which is why the position returns to (0, 0) even
            // after the earlier step.
            Pole<RadioButton>("radioNej").Checked = true;
            Klikni("butSolve");
            Assert.Equal("Nejkratsi cesta: 7", Text("lblReseni"));
            Assert.Equal(new Point(0, 0), Pozice);
            // The route runs along the top row, through the centre of cell (1, 0).
            int bunka = Pole<PictureBox>("picBoxGame").Width / 5;
            Assert.Equal(Color.Red.ToArgb(), Vykresli().GetPixel(bunka * 3 / 2, bunka / 2).ToArgb());
            // The shortest-route mode leaves answers empty; only the collector fills it.
            Assert.Empty(Pole<List<Point>>("answers"));
        }

        [Fact]
        public void Job7_CollectorWritesTheMostEnergyAtTheGoal()
        {
            Nacti(Ukazka);
            Pole<RadioButton>("radioSberac").Checked = true;
            Klikni("butSolve");
            Assert.Equal("Sberac: 2", Text("lblReseni"));
            Assert.Equal(new Point(4, 3), Pole<List<Point>>("answers").Last());
            // Past the goal to J5 and back: J2 at the goal counts once, 2 - 1 + 2 - 1 + 5 - 1 = 6.
            Nacti(Uroven(3, 1, 1, 1, 2, 2, 1, "V,J2,J5"));
            Klikni("butSolve");
            Assert.Equal("Sberac: 6", Text("lblReseni"));
        }

        [Fact]
        public void Job8_SolveWithNoOptionOnlyRestarts()
        {
            Nacti(Ukazka);
            Stiskni(Keys.D);
            Klikni("butSolve");
            // With neither radio button checked, Solve only restarts the game: position and energy
            // go back to the start and no result is written.
            Assert.Equal(new Point(0, 0), Pozice);
            Assert.Equal("Tvoje energie: 6", Text("lblEnergie"));
            Assert.Equal("", Text("lblReseni"));
            Assert.Empty(Pole<List<Point>>("answers"));
        }

        [Fact]
        public void EnterCell_FoodOnceBombClearedWallEveryEntry()
        {
            Nacti(Uroven(5, 2, 1, 1, 20, 5, 2, "V,J3,B2,Z1,Z", "V,V,V,V,V"));
            // J3 gives 3 once and then turns to V, so the second entry costs only the step: 20 - 1
            // + 3 - 1 - 1 = 20.
            Stiskni(Keys.D, Keys.A, Keys.D);
            Assert.Equal(20 - 1 + 3 - 1 - 1, Energie);
            Assert.Equal('V', Bunka(1, 0).Znak);
            // Entering B2 costs the step plus 2, and the bomb then clears: 20 - 3 - 1 - 1 = 15.
            Stiskni(Keys.D, Keys.A, Keys.D);
            Assert.Equal(20 - 3 - 1 - 1, Energie);
            Assert.Equal('V', Bunka(2, 0).Znak);
            // The wall Z1 stays and charges the step plus 1 on every entry: 15 - 2 - 1 - 2 = 10.
            Stiskni(Keys.D, Keys.A, Keys.D);
            Assert.Equal(15 - 2 - 1 - 2, Energie);
            Assert.Equal('Z', Bunka(3, 0).Znak);
            Assert.Empty(zpravy);
        }

        [Fact]
        public void EnterCell_EndlessWallOrBombRestartsAndRefreshes()
        {
            Nacti(Uroven(5, 2, 1, 1, 20, 5, 2, "V,J3,V,V,Z", "B,V,V,V,V"));
            // The fourth step enters the endless Z at (4, 0), which loses and restores the whole
            // level, including the eaten J3.
            Stiskni(Keys.D, Keys.D, Keys.D, Keys.D);
            Assert.Equal(new[] { "Prohra" }, zpravy);
            Assert.Equal(new Point(0, 0), Pozice);
            Assert.Equal('J', Bunka(1, 0).Znak);
            Assert.Equal("Tvoje energie: 20", Text("lblEnergie"));
            // The same happens through the endless B below the start.
            Stiskni(Keys.D, Keys.A, Keys.S);
            Assert.Equal(new[] { "Prohra", "Prohra" }, zpravy);
            Assert.Equal(new Point(0, 0), Pozice);
            Assert.Equal("Tvoje energie: 20", Text("lblEnergie"));
        }

        [Fact]
        public void Pohni_EdgeGoalOnLastUnitAndNoEnergy()
        {
            Nacti(Uroven(3, 1, 2, 1, 1, 3, 1, "V,V,V"));
            // W and S would leave the one-row board, so they are ignored and cost nothing.
            Stiskni(Keys.W, Keys.S);
            Assert.Equal(new Point(1, 0), Pozice);
            Assert.Equal(1, Energie);
            Stiskni(Keys.D);
            Assert.Equal(new[] { "Vyhra" }, zpravy);
            // After the win the game is back at the start, at (1, 0) with energy 1. Dropping to
            // zero energy off the goal loses, and the restart puts it back at (1, 0) with 1.
            Stiskni(Keys.A);
            Assert.Equal(new[] { "Vyhra", "Prohra" }, zpravy);
            Assert.Equal(new Point(1, 0), Pozice);
            Assert.Equal(1, Energie);
        }

        [Fact]
        public void RestartGame_CoordinatesBecomeZeroBasedAndShortTokensEndless()
        {
            Nacti(Ukazka);
            Assert.Equal(new Point(0, 0), Pozice);
            Assert.Equal(new Point(4, 3), Pole<Point>("Cil"));
            // Tokens with no number, such as a bare B, become endless with Hodnota -1, while Z2
            // keeps its 2.
            Assert.Equal(-1, Bunka(0, 3).Hodnota);
            Assert.Equal('B', Bunka(0, 3).Znak);
            Assert.Equal(2, Bunka(2, 1).Hodnota);
            Assert.Equal('Z', Bunka(2, 1).Znak);
            Assert.Equal(-1, Bunka(3, 2).Hodnota);
        }

        [Fact]
        public void Solvers_CollectorDetoursForFood()
        {
            // The goal is two steps away; the food below the start is worth the detour.
            Nacti(Uroven(3, 2, 1, 1, 5, 3, 1, "V,V,V", "J5,V,V"));
            Pole<RadioButton>("radioSberac").Checked = true;
            Klikni("butSolve");
            // Going straight to the goal leaves 5 - 2 = 3. The detour down to J5 and back leaves 5
            // - 1 + 5 - 1 - 1 - 1 = 6.
            Assert.Equal("Sberac: 6", Text("lblReseni"));
        }

        [Fact]
        public void Solvers_ReportNoSolutionBehindAnEndlessWallOrBomb()
        {
            // The only way to the goal runs through the endless Z at (1, 0).
            Nacti(Uroven(3, 1, 1, 1, 9, 3, 1, "V,Z,V"));
            Pole<RadioButton>("radioNej").Checked = true;
            Klikni("butSolve");
            Assert.Equal("Reseni neexistuje", Text("lblReseni"));
            Pole<RadioButton>("radioSberac").Checked = true;
            Klikni("butSolve");
            Assert.Equal("Reseni neexistuje", Text("lblReseni"));
            Assert.Empty(Pole<List<Point>>("answers"));
            // The bomb is reached after a detour to the food and back.
            Nacti(Uroven(4, 1, 3, 1, 2, 1, 1, "V,B,V,J3"));
            Klikni("butSolve");
            Assert.Equal("Reseni neexistuje", Text("lblReseni"));
            Pole<RadioButton>("radioNej").Checked = true;
            Klikni("butSolve");
            Assert.Equal("Reseni neexistuje", Text("lblReseni"));
        }
    }
}
