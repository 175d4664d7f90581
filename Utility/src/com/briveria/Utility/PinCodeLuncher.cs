namespace com.briveria.Utility
{
    /// <summary>
    /// Holds the delegate through which PINForm asks whether a PIN is right for a path.
    /// </summary>
    public class PinCodeLuncher
    {
        public delegate bool CheckPinfromSA(string path, string password);
    }
}
