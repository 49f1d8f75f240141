// Stand-in for SmoothMoves' BoneAnimation (the plug-in is not available here): a skeletal animation component holding named animations.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
    public class BoneAnimation : MonoBehaviour
    {
        public List<AnimationStateSM> animationStates = new List<AnimationStateSM>();

        /// <summary>
        /// The animation called name, or null if there is none.
        /// </summary>
        public AnimationStateSM this[string name]
        {
            get
            {
                foreach (AnimationStateSM st in animationStates)
                {
                    if (st.name == name)
                    {
                        return st;
                    }
                }
                return null;
            }
        }
    }
}
