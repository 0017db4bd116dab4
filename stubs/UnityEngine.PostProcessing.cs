// Stand-in for Unity's post-processing stack v2 (UnityEngine.Rendering.PostProcessing): volumes and layers keep
// the state callers set; no image effect is applied.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessVolume() { weight = 1f; }
        public float weight { get; set; }
    }

    public class PostProcessLayer : MonoBehaviour { }
}
