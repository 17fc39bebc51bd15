// Stand-in for the LeanTween tweening plug-in: LeanTween.alpha fades the alpha of the UI
// graphics on an object and below it over game time. A hidden object, kept across scene loads,
// runs the tweens each frame, so a fade goes on while its target is inactive.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeanTween : MonoBehaviour
{
    private class Fade
    {
        public Graphic graphic;
        public float from;
        public float to;
        public float startTime;
        public float duration;
    }

    private static LeanTween runner;
    private readonly List<Fade> fades = new List<Fade>();

    public static void alpha(RectTransform rectTrans, float to, float time)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        foreach (GameObject go in Host.Tree(rectTrans.gameObject))
        {
            foreach (Component c in go.components)
            {
                Graphic graphic = c as Graphic;
                if (graphic == null) continue;
                runner.fades.RemoveAll(f => f.graphic == graphic);
                runner.fades.Add(new Fade { graphic = graphic, from = graphic.color.a, to = to, startTime = Time.time, duration = time });
            }
        }
    }

    private void Update()
    {
        foreach (Fade fade in fades.ToArray())
        {
            if (fade.graphic == null)
            {
                fades.Remove(fade);
                continue;
            }
            float t = fade.duration > 0 ? (Time.time - fade.startTime) / fade.duration : 1f;
            Color c = fade.graphic.color;
            c.a = Mathf.Lerp(fade.from, fade.to, t);
            fade.graphic.color = c;
            if (t >= 1f) fades.Remove(fade);
        }
    }
}
