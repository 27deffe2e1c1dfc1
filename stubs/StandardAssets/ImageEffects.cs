// Stand-in for Unity Standard Assets' ImageEffects namespace, written for this project. The
// scripts only import the namespace; its base of screen effects is kept, and draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour
    {
    }
}
