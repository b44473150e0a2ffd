namespace be.cyladex.dalitable.dalitable
{
    /// <summary>
    /// One line of a DALI dimmer's error detail: the ballast, its error code and what the code
    /// means. The grid of FormErrorDetail shows the three as its columns.
    /// </summary>
    public class BallastErrorDescription
    {
        public string Ballast { get; private set; }
        public int Error { get; private set; }
        public string Description { get; private set; }

        public BallastErrorDescription(string ballast, int error, string description)
        {
            Ballast = ballast;
            Error = error;
            Description = description;
        }
    }
}
