/*
 * A path that exposes its cached transform and a roll mode index for springs to read.
 */
using UnityEngine;
using DG.Tweening;

namespace BRARIRA.GuideLine
{
    public class SpringPath : Path
    {
        [Tooltip("0滚着转1竖着转")]
        public int rollLoopI;
        [System.NonSerialized]
        public Transform thisTF;

        void Awake()
        {
            thisTF = transform;
        }
    }
}
