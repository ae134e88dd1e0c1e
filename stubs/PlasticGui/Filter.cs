// Stand-in for PlasticGui.Filter of the host program's GUI assembly: the text a table is
// filtered by.
namespace PlasticGui
{
    public class Filter
    {
        public string FilterString { get; }

        public Filter(string filterString)
        {
            FilterString = filterString;
        }
    }
}
