namespace Comm
{
    public class Idport
    {
        // The reader's port number: COM1-COM16 are 1-16, USB1-USB16 are 1001-1016.
        public int PortNumber(ShengTypes type, string port)
        {
            // Both prefixes are three letters; non-digit text there makes int.Parse throw.
            int number = int.Parse(port.Substring(3));
            return port.StartsWith("USB") ? 1000 + number : number;
        }
    }
}
