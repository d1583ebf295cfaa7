/*
 * Two-state value for a star icon: either Empty or Full.
 */
namespace SharedMauiLibrary.VisualEvements
{
    public enum StarState
    {
        Empty,
        Full
    }
}
