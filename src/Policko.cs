namespace SoutezVProgramovani
{
    /// <summary>
    /// One cell of the grid. Znak is the token type (V, J, B, Z) and Hodnota its value, -1 when
    /// endless. NumberOfFood, Visited and Taken are the solvers' per-cell state.
    /// </summary>
    public class Policko
    {
        public char Znak;
        public int Hodnota;
        public int NumberOfFood;
        public int Visited;
        public bool Taken;

        public Policko(char znak, int hodnota)
        {
            Znak = znak;
            Hodnota = hodnota;
        }
    }
}
