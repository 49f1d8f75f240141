using UnityEngine;
using ForMiniItween;

/// <summary>
/// One tween on one GameObject. The static calls (MoveTo, ScaleTo, ColorTo …) add a MiniItween
/// to the object and hand it back, so the caller can still set f_DelayTime, b_handleScaleTime,
/// myExtraData or the end delegates in the same frame. Each Update it waits out f_DelayTime, then
/// reads the start value (unless the call gave one), moves the value along its easing curve over
/// duringTime seconds, and at the end sets the end value exactly, calls myDelegateFunc and
/// myDelegateFuncWithObject, and removes itself. Several tweens can run on one object at once; a
/// new one does not stop the old ones (DeleteType does).
/// </summary>
public class MiniItween : MonoBehaviour
{
    public enum EasingType
    {
        Normal,
        EaseInExpo,
        EaseOutSine,
        EaseOutQuad,
        EaseInOutQuad,
        EaseOutQuart,
        EaseInOutQuart,
        EaseInQuint,
        EaseOutQuint,
        /// <summary>Falls to the end value and bounces three times, each rebound a quarter as high.</summary>
        Bounce,
        /// <summary>As Bounce, but lands three times: two rebounds.</summary>
        Bounce3,
        /// <summary>The curve in myExtraData.animationCurve, over times 0 to 1, gives the fraction.</summary>
        AnimationCurve,
    }

    public enum Type
    {
        Move,
        Rotate,
        Scale,
        Color,
        VertexColor,
        V4Delegate,
        Shake,
        RotateAround,
    }

    public delegate void DelegateFunc();
    public delegate void DelegateFuncWithObject(GameObject go);

    /// <summary>Called once when the tween ends (not when it is deleted).</summary>
    public DelegateFunc myDelegateFunc;
    /// <summary>Called after myDelegateFunc with the tweened object.</summary>
    public DelegateFuncWithObject myDelegateFuncWithObject;
    /// <summary>The curve for EasingType.AnimationCurve, or what the vertex colour, V4Delegate and
    /// RotateAround tweens work on.</summary>
    public ExtraData myExtraData;
    /// <summary>Seconds to wait before the tween starts; the start value is read after it.</summary>
    public float f_DelayTime;
    /// <summary>Seconds from start to end value, not counting the delay.</summary>
    public float duringTime;
    /// <summary>True: time runs with Time.deltaTime, so Time.timeScale speeds, slows or pauses the
    /// tween. False: real time, untouched by Time.timeScale.</summary>
    public bool b_handleScaleTime;

    Type type;
    EasingType easingType;

    bool b_World;
    bool b_HasFrom;
    Vector3 v3_From;
    Vector3 v3_To;
    Quaternion q_From;
    Quaternion q_To;
    V4 v4_From;
    V4 v4_To;

    float f_PassedTime;
    float f_LastRealTime;
    bool b_Started;
    bool b_Finished;

    #region 静态调用
    public static MiniItween MoveTo(GameObject go, Vector3 target, float time)
    {
        return MoveTo(go, target, time, EasingType.Normal, false);
    }

    public static MiniItween MoveTo(GameObject go, Vector3 target, float time, bool isWorld)
    {
        return MoveTo(go, target, time, EasingType.Normal, isWorld);
    }

    public static MiniItween MoveTo(GameObject go, Vector3 target, float time, EasingType easingType)
    {
        return MoveTo(go, target, time, easingType, false);
    }

    /// <summary>
    /// Moves transform.position (isWorld) or transform.localPosition to target.
    /// </summary>
    public static MiniItween MoveTo(GameObject go, Vector3 target, float time, EasingType easingType, bool isWorld)
    {
        MiniItween mi = Create(go, Type.Move, time, easingType);
        mi.v3_To = target;
        mi.b_World = isWorld;
        return mi;
    }

    public static MiniItween ScaleTo(GameObject go, Vector3 target, float time)
    {
        return ScaleTo(go, target, time, EasingType.Normal);
    }

    /// <summary>
    /// Scales transform.localScale to target.
    /// </summary>
    public static MiniItween ScaleTo(GameObject go, Vector3 target, float time, EasingType easingType)
    {
        MiniItween mi = Create(go, Type.Scale, time, easingType);
        mi.v3_To = target;
        return mi;
    }

    public static MiniItween RotateTo(GameObject go, Vector3 eulerAngles, float time)
    {
        return RotateTo(go, Quaternion.Euler(eulerAngles), time, EasingType.Normal, false);
    }

    public static MiniItween RotateTo(GameObject go, Vector3 eulerAngles, float time, EasingType easingType)
    {
        return RotateTo(go, Quaternion.Euler(eulerAngles), time, easingType, false);
    }

    public static MiniItween RotateTo(GameObject go, Quaternion rotation, float time, bool isWorld)
    {
        return RotateTo(go, rotation, time, EasingType.Normal, isWorld);
    }

    public static MiniItween RotateTo(GameObject go, Quaternion rotation, float time, EasingType easingType)
    {
        return RotateTo(go, rotation, time, easingType, false);
    }

    /// <summary>
    /// Turns transform.rotation (isWorld) or transform.localRotation to rotation, the short way.
    /// </summary>
    public static MiniItween RotateTo(GameObject go, Quaternion rotation, float time, EasingType easingType, bool isWorld)
    {
        MiniItween mi = Create(go, Type.Rotate, time, easingType);
        mi.q_To = rotation;
        mi.b_World = isWorld;
        return mi;
    }

    /// <summary>
    /// Carries the object from where it is now to target (world) along a circular arc of angle
    /// degrees about an axis: the bits of axis pick x (1), y (2) and z (4). Depth along the axis is
    /// kept. With rotateSelf the object turns by the same angle as it goes.
    /// </summary>
    public static MiniItween RotateAround(GameObject go, Vector3 target, float angle, float time, EasingType easingType, bool rotateSelf, int axis)
    {
        MiniItween mi = Create(go, Type.RotateAround, time, easingType);
        Vector3 v3_Axis = new Vector3(axis & 1, (axis >> 1) & 1, (axis >> 2) & 1).normalized;
        Vector3 start = go.transform.position;
        Vector3 end = target - v3_Axis * Vector3.Dot(target - start, v3_Axis);
        Vector3 chord = end - start;
        Vector3 pivot = start;
        if (chord.magnitude > 0.00001f)
        {
            // The centre lies on the chord's perpendicular bisector, at (chord/2)/tan(angle/2)
            // from its middle; of the two sides, the one whose turn by angle ends at the target.
            Vector3 middle = (start + end) * 0.5f;
            Vector3 side = Vector3.Cross(v3_Axis, chord).normalized;
            float halfAngle = angle * 0.5f * Mathf.PI / 180f;
            float h = chord.magnitude * 0.5f * Mathf.Cos(halfAngle) / Mathf.Sin(halfAngle);
            Quaternion turn = AngleAxis(angle, v3_Axis);
            Vector3 pivot1 = middle + side * h;
            Vector3 pivot2 = middle - side * h;
            float miss1 = Vector3.Distance(pivot1 + turn * (start - pivot1), end);
            float miss2 = Vector3.Distance(pivot2 + turn * (start - pivot2), end);
            pivot = miss1 <= miss2 ? pivot1 : pivot2;
        }
        mi.myExtraData = new ExtraData(new RotateAroundInfo(start, go.transform.rotation, rotateSelf, pivot, angle, v3_Axis));
        return mi;
    }

    public static MiniItween ColorTo(GameObject go, V4 target, float time)
    {
        return ColorTo(go, target, time, EasingType.Normal);
    }

    /// <summary>
    /// Fades the colour of the object's renderer material to target.
    /// </summary>
    public static MiniItween ColorTo(GameObject go, V4 target, float time, EasingType easingType)
    {
        MiniItween mi = Create(go, Type.Color, time, easingType);
        mi.v4_To = target;
        return mi;
    }

    public static MiniItween ColorFromTo(GameObject go, V4 from, V4 to, float time, EasingType easingType)
    {
        MiniItween mi = ColorTo(go, to, time, easingType);
        mi.v4_From = from;
        mi.b_HasFrom = true;
        return mi;
    }

    public static MiniItween VertexColorTo(GameObject go, V4 target, float time, EasingType easingType)
    {
        return VertexColorTo(go, target, time, easingType, false);
    }

    /// <summary>
    /// Fades the vertex colours of the object's mesh (sharedMesh with useShared) to target.
    /// </summary>
    public static MiniItween VertexColorTo(GameObject go, V4 target, float time, EasingType easingType, bool useShared)
    {
        MiniItween mi = Create(go, Type.VertexColor, time, easingType);
        mi.v4_To = target;
        mi.myExtraData = new ExtraData(new VertexColor(go.GetComponent<MeshFilter>(), useShared));
        return mi;
    }

    public static MiniItween VertexColorFromTo(GameObject go, V4 from, V4 to, float time, EasingType easingType, bool useShared)
    {
        MiniItween mi = VertexColorTo(go, to, time, easingType, useShared);
        mi.v4_From = from;
        mi.b_HasFrom = true;
        return mi;
    }

    public static void SetVertexColor(GameObject go, V4 color)
    {
        SetVertexColor(go, color, false);
    }

    /// <summary>
    /// Gives every vertex of the object's mesh this colour at once.
    /// </summary>
    public static void SetVertexColor(GameObject go, V4 color, bool useShared)
    {
        MeshFilter meshFilter = go.GetComponent<MeshFilter>();
        if (HasMesh(meshFilter))
        {
            new VertexColor(meshFilter, useShared).SetColor(color);
        }
    }

    /// <summary>
    /// Hands v4Delegate the value between from and to each frame, to at the end.
    /// </summary>
    public static MiniItween V4DelegateFromTo(GameObject go, V4 from, V4 to, float time, EasingType easingType, ExtraData.V4Delegate v4Delegate)
    {
        MiniItween mi = Create(go, Type.V4Delegate, time, easingType);
        mi.v4_From = from;
        mi.v4_To = to;
        mi.b_HasFrom = true;
        mi.myExtraData = new ExtraData(v4Delegate);
        return mi;
    }

    /// <summary>
    /// Jolts transform.position about origin by up to amount on each axis, the jolts dying away
    /// along the easing curve; ends at origin.
    /// </summary>
    public static MiniItween Shake(GameObject go, Vector3 amount, float time, EasingType easingType, Vector3 origin)
    {
        MiniItween mi = Create(go, Type.Shake, time, easingType);
        mi.v3_From = origin;
        mi.v3_To = amount;
        return mi;
    }

    /// <summary>
    /// Stops the object's tweens of this type where they are, without calling their delegates.
    /// </summary>
    public static void DeleteType(GameObject go, Type type)
    {
        // The object's own tweens: those of its children are left alone.
        MiniItween[] tweens = go.GetComponentsInChildren<MiniItween>(true);
        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].gameObject == go && tweens[i].type == type)
            {
                tweens[i].b_Finished = true;
                Destroy(tweens[i]);
            }
        }
    }

    static MiniItween Create(GameObject go, Type type, float time, EasingType easingType)
    {
        MiniItween mi = go.AddComponent<MiniItween>();
        mi.type = type;
        mi.duringTime = time;
        mi.easingType = easingType;
        mi.f_LastRealTime = Time.realtimeSinceStartup;
        return mi;
    }
    #endregion

    void Update()
    {
        if (b_Finished)
        {
            return;
        }
        float now = Time.realtimeSinceStartup;
        f_PassedTime += b_handleScaleTime ? Time.deltaTime : now - f_LastRealTime;
        f_LastRealTime = now;
        if (f_PassedTime < f_DelayTime)
        {
            return;
        }
        if (!b_Started)
        {
            b_Started = true;
            ReadStart();
        }
        float t = duringTime > 0f ? (f_PassedTime - f_DelayTime) / duringTime : 1f;
        // Frame times summed in floats fall a hair short of the whole (0.1f + 0.1f read off
        // realtimeSinceStartup is 0.19999…): that counts as the end, not as one more frame.
        if (t < 0.9999f)
        {
            Apply(Ease(t), false);
            return;
        }
        b_Finished = true;
        Apply(easingType == EasingType.AnimationCurve ? Ease(1f) : 1f, true);
        if (myDelegateFunc != null)
        {
            myDelegateFunc();
        }
        if (myDelegateFuncWithObject != null)
        {
            myDelegateFuncWithObject(gameObject);
        }
        Destroy(this);
    }

    /// <summary>
    /// Start values of the To tweens, read when the delay is over.
    /// </summary>
    void ReadStart()
    {
        switch (type)
        {
            case Type.Move:
                v3_From = b_World ? transform.position : transform.localPosition;
                break;
            case Type.Rotate:
                q_From = b_World ? transform.rotation : transform.localRotation;
                break;
            case Type.Scale:
                v3_From = transform.localScale;
                break;
            case Type.Color:
                if (!b_HasFrom)
                {
                    Material material = GetMaterial();
                    v4_From = material != null ? ToV4(material.color) : v4_To;
                }
                break;
            case Type.VertexColor:
                if (!b_HasFrom)
                {
                    v4_From = ReadVertexColor(myExtraData.vertexColor, v4_To);
                }
                break;
        }
    }

    /// <summary>
    /// Sets the value at fraction f of the way; at the end (last) a shake rests at its origin.
    /// </summary>
    void Apply(float f, bool last)
    {
        switch (type)
        {
            case Type.Move:
                if (b_World)
                {
                    transform.position = v3_From + (v3_To - v3_From) * f;
                }
                else
                {
                    transform.localPosition = v3_From + (v3_To - v3_From) * f;
                }
                break;
            case Type.Rotate:
                if (b_World)
                {
                    transform.rotation = last ? q_To : Quaternion.Lerp(q_From, q_To, f);
                }
                else
                {
                    transform.localRotation = last ? q_To : Quaternion.Lerp(q_From, q_To, f);
                }
                break;
            case Type.Scale:
                transform.localScale = v3_From + (v3_To - v3_From) * f;
                break;
            case Type.Color:
                Material material = GetMaterial();
                if (material != null)
                {
                    material.color = Lerp(v4_From, v4_To, f).ColorValue();
                }
                break;
            case Type.VertexColor:
                if (HasMesh(myExtraData.vertexColor.meshFilter))
                {
                    myExtraData.vertexColor.SetColor(Lerp(v4_From, v4_To, f));
                }
                break;
            case Type.V4Delegate:
                myExtraData.HandleV4Delegate(Lerp(v4_From, v4_To, f));
                break;
            case Type.Shake:
                if (last)
                {
                    transform.position = v3_From;
                }
                else
                {
                    float left = 1f - f;
                    transform.position = v3_From + new Vector3(
                        Random.Range(-1f, 1f) * v3_To.x * left,
                        Random.Range(-1f, 1f) * v3_To.y * left,
                        Random.Range(-1f, 1f) * v3_To.z * left);
                }
                break;
            case Type.RotateAround:
                RotateAroundInfo info = myExtraData.rotateAroundInfo;
                Quaternion turn = AngleAxis(info.f_Angle * f, info.v3_Axis);
                transform.position = info.v3_Point + turn * (info.v3_OldPos - info.v3_Point);
                if (info.b_RotateSelf)
                {
                    transform.rotation = turn * info.rotation_Old;
                }
                break;
        }
    }

    /// <summary>
    /// Fraction of the way at fraction t of the time (both 0 to 1; AnimationCurve may leave 0 to 1).
    /// </summary>
    float Ease(float t)
    {
        switch (easingType)
        {
            case EasingType.EaseInExpo:
                return t == 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case EasingType.EaseOutSine:
                return Mathf.Sin(t * Mathf.PI * 0.5f);
            case EasingType.EaseOutQuad:
                return 1f - (1f - t) * (1f - t);
            case EasingType.EaseInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(2f - 2f * t, 2f) * 0.5f;
            case EasingType.EaseOutQuart:
                return 1f - Mathf.Pow(1f - t, 4f);
            case EasingType.EaseInOutQuart:
                return t < 0.5f ? 8f * Mathf.Pow(t, 4f) : 1f - Mathf.Pow(2f - 2f * t, 4f) * 0.5f;
            case EasingType.EaseInQuint:
                return Mathf.Pow(t, 5f);
            case EasingType.EaseOutQuint:
                return 1f - Mathf.Pow(1f - t, 5f);
            case EasingType.Bounce:
                return BounceOut(t, 3);
            case EasingType.Bounce3:
                return BounceOut(t, 2);
            case EasingType.AnimationCurve:
                return myExtraData.animationCurve.Evaluate(t);
            default:
                return t;
        }
    }

    /// <summary>
    /// A ball dropped from 0 onto 1: the fall takes one unit of time, and each rebound half as
    /// long as the one before it (the first as long as the fall), so it rises a quarter as high.
    /// </summary>
    static float BounceOut(float t, int rebounds)
    {
        float total = 1f;
        float length = 1f;
        for (int i = 0; i < rebounds; i++)
        {
            total += length;
            length *= 0.5f;
        }
        float s = t * total;
        if (s < 1f)
        {
            return s * s;
        }
        float begin = 1f;
        length = 1f;
        for (int i = 1; i < rebounds && s > begin + length; i++)
        {
            begin += length;
            length *= 0.5f;
        }
        float half = length * 0.5f;
        float u = s - begin - half;
        return 1f - half * half + u * u;
    }

    /// <summary>
    /// Rotation by degrees about a unit axis.
    /// </summary>
    static Quaternion AngleAxis(float degrees, Vector3 axis)
    {
        float half = degrees * 0.5f * Mathf.PI / 180f;
        float sin = Mathf.Sin(half);
        return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, Mathf.Cos(half));
    }

    static V4 Lerp(V4 from, V4 to, float f)
    {
        return new V4(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f, from.a + (to.a - from.a) * f);
    }

    static V4 ToV4(Color color)
    {
        return new V4(color.r, color.g, color.b, color.a);
    }

    /// <summary>
    /// The material that ColorTo colours: the renderer's own (null when it has none).
    /// </summary>
    Material GetMaterial()
    {
        Renderer aRenderer = GetComponent<Renderer>();
        return aRenderer != null ? aRenderer.material : null;
    }

    /// <summary>
    /// Whether there are vertices to colour; an object without them is left as it is while its
    /// vertex colour tweens still run their time and call back.
    /// </summary>
    static bool HasMesh(MeshFilter meshFilter)
    {
        return meshFilter != null && meshFilter.sharedMesh != null;
    }

    /// <summary>
    /// The mesh's vertex colour; a mesh without vertex colours shows white; with no mesh the
    /// target stands in, so nothing changes.
    /// </summary>
    static V4 ReadVertexColor(VertexColor vertexColor, V4 target)
    {
        if (!HasMesh(vertexColor.meshFilter))
        {
            return target;
        }
        Mesh mesh = vertexColor.useShared ? vertexColor.meshFilter.sharedMesh : vertexColor.meshFilter.mesh;
        if (mesh.colors.Length == 0)
        {
            return new V4(1f, 1f, 1f, 1f);
        }
        return ToV4(vertexColor.GetColor());
    }
}
