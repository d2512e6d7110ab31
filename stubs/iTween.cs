// Stand-in for iTween (Bob Berkebile's tweening plug-in for Unity): MoveTo and ShakePosition really move the
// GameObject over time, in scaled or real time, once or looping; a finished tween sends its "oncomplete"
// message with "oncompleteparams" to "oncompletetarget" and removes itself. Keys are read in any case.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop, pingPong }
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, spring, punch }

    Hashtable args;
    string method;
    float duration;
    float elapsed;
    bool local;
    bool realTime;
    LoopType loopType;
    Vector3 from;
    Vector3 to;
    Vector3 amount;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { launch(target, args, "move"); }
    public static void ShakePosition(GameObject target, Hashtable args) { launch(target, args, "shake"); }

    static void launch(GameObject target, Hashtable args, string method)
    {
        foreach (iTween other in target.GetComponents<iTween>())
            if (other.method == method)
            {
                other.method = null;
                Destroy(other);
            }
        iTween tween = target.AddComponent<iTween>();
        tween.method = method;
        tween.args = args;
        tween.duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        tween.local = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.realTime = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
        tween.loopType = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        tween.from = tween.current;
        if (method == "move")
        {
            Vector3 to = args.ContainsKey("position") ? (Vector3)args["position"] : tween.from;
            if (args.ContainsKey("x"))
                to.x = System.Convert.ToSingle(args["x"]);
            if (args.ContainsKey("y"))
                to.y = System.Convert.ToSingle(args["y"]);
            if (args.ContainsKey("z"))
                to.z = System.Convert.ToSingle(args["z"]);
            tween.to = to;
        }
        else
        {
            Vector3 amount = args.ContainsKey("amount") ? (Vector3)args["amount"] : Vector3.zero;
            if (args.ContainsKey("x"))
                amount.x = System.Convert.ToSingle(args["x"]);
            // A "z" key is not read for a shake, unlike iTween, whose ShakePosition also takes z.
            if (args.ContainsKey("y"))
                amount.y = System.Convert.ToSingle(args["y"]);
            tween.amount = amount;
        }
    }

    Vector3 current
    {
        get { return local ? transform.localPosition : transform.position; }
        set
        {
            if (local)
                transform.localPosition = value;
            else
                transform.position = value;
        }
    }

    void Update()
    {
        if (method == null)
            return;
        elapsed += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
        if (method == "move")
            current = Vector3.Lerp(from, to, loopType == LoopType.pingPong && (int)(elapsed / duration) % 2 == 1 ? 1f - t : t);
        else
            current = from + Vector3.Scale(amount, new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f))) * (1f - t);

        if (elapsed < duration)
            return;
        if (loopType != LoopType.none)
        {
            elapsed = 0;
            current = from;
            return;
        }
        if (method == "shake")
            current = from;
        Destroy(this);
        method = null;
        if (args.ContainsKey("oncomplete"))
        {
            GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
            target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
        }
    }
}
