// Stand-in for PlasticGui.ICalcTextSize of the host program's GUI assembly: measures text for
// column sizing.
namespace PlasticGui
{
    public interface ICalcTextSize
    {
        float GetTextWidth(string text);
    }
}
