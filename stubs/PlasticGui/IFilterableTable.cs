// Stand-in for PlasticGui.IFilterableTable of the host program's GUI assembly.
namespace PlasticGui
{
    public interface IFilterableTable
    {
        void ApplyFilter(Filter filter);
    }
}
