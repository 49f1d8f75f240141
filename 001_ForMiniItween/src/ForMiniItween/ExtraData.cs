/*
 * Carries extra per-tween data for MiniItween. Each constructor fills one field: mesh animation,
 * rotate-around info, vertex color or animation curve, and the rest keep their defaults. The
 * delegate constructor instead starts a multicast V4 callback list, which the event can extend.
 * Callers read whichever field suits the tween; Number, for example, passes an AnimationCurve
 * here.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

namespace ForMiniItween
{
    //iTween缺陷：颜色渐变的目标参数无法为Null（继承Color类也不行，会报错）。
    public class ExtraData
    {
        public delegate void V4Delegate(V4 v4);
        public MeshAnim meshAnim;
        public RotateAroundInfo rotateAroundInfo;
        public VertexColor vertexColor;
        public AnimationCurve animationCurve;
        public Vector3 v3_Temp;

        public ExtraData(MeshAnim meshAnim)
        {
            this.meshAnim = meshAnim;
        }

        public ExtraData(RotateAroundInfo rotateAroundInfo)
        {
            this.rotateAroundInfo = rotateAroundInfo;
        }

        public ExtraData(VertexColor vertexColor)
        {
            this.vertexColor = vertexColor;
        }

        public ExtraData(AnimationCurve animationCurve)
        {
            this.animationCurve = animationCurve;
        }
		
		/// <summary>
		/// Only the delegate constructor or myV4Delegate sets v4Handlers, so HandleV4Delegate throws on an
		/// instance built any other way with no subscribers.
		/// </summary>
		private V4Delegate v4Handlers;
        public ExtraData(V4Delegate v4Delegate)
        {
            // Clears the list and then adds the given handler, so the instance starts with just
            // that subscriber, or none if null is passed.
            v4Handlers = null;
            v4Handlers += v4Delegate;
        }

        public event V4Delegate myV4Delegate
        {
            // Synchronized locks on the instance for add and remove, so concurrent subscriptions
            // can't lose each other's updates to v4Handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                v4Handlers += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                v4Handlers -= value;
            }
        }

        public void HandleV4Delegate(V4 v4)
        {
            // Calls every subscribed handler in the order it was added, each with the same V4
            // value.
            v4Handlers(v4);
        }
    }
}
