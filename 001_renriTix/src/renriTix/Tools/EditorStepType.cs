/*
 * Kinds of editor step; None, with value 0, means no step.
 */
namespace renriTix.Tools
{
    public enum EditorStepType
    {
        None,
        Add,
        RotateLeft,
        RotateRight,
        Remove,
        Reorder
    }
}
