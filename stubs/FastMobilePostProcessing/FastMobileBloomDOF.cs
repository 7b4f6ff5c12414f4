// Stand-in for FastMobilePostProcessing: the effect draws nothing.
namespace FastMobilePostProcessing
{
    public class FastMobileBloomDOF : UnityEngine.MonoBehaviour { }
}
