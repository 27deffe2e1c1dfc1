// Stand-in for Unity Standard Assets' ImageEffects namespace, written for this project. The
// scripts only import the namespace; this marker makes it exist.
namespace UnityStandardAssets.ImageEffects
{
    static class Marker { }
}
