// Stand-in for the maker's VProObj library: a location that the storage browser hands back.
namespace VProObj
{
    public interface IOstLocation
    {
        string Name { get; }
    }
}
