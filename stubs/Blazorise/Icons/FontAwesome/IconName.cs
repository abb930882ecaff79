// Stand-in for Blazorise's icon names, which no registry here serves: those VeraxShield names.
namespace Blazorise.Icons.FontAwesome
{
    public enum IconName { Backward, StepBackward, StepForward, Forward }
}
