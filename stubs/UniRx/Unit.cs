// Stand-in for UniRx: only its namespace is used.
namespace UniRx
{
    public struct Unit { }
}
