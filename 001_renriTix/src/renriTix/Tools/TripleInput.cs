/*
 * Three-way answer; Cancel, with value 0, is the default.
 */
namespace renriTix.Tools
{
    public enum TripleInput
    {
        Cancel, Yes, No
    }
}
