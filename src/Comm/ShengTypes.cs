/*
 * Declares a single-member enum, passed as the type argument to PortNumber.
 */
namespace Comm
{
    public enum ShengTypes
    {
        Inference
    }
}
