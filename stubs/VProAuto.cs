// Stand-in for the maker's VProAuto library: the backup service's automation object, plain here.
namespace VProAuto
{
    public class ProtectorAutoClass
    {
    }
}
