namespace BravoVio.DuneRacer.Maths
{
    public static class MathUtils
    {
        /// <summary>
        /// Tolerance for comparing positions and times, far above float precision on purpose.
        /// </summary>
        public const float Epsilon = 1e-4f;
    }
}
