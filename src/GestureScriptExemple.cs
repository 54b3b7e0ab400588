using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The diving game's drawing pad: one stroke (first touch or left mouse button) is compared on
/// release with the shape in text, both scaled into a unit box, as point clouds. A match scores and
/// moves JumpDrawManager to the next shape; a miss plays plingFail.
/// </summary>
public class GestureScriptExemple : MonoBehaviour
{
    public Texture2D text;
    // Largest average distance, in unit-box sizes, between stroke and shape that still counts.
    public float maxDistance = 0.1f;
    // Strokes shorter than this many pixels are taps and are ignored.
    public float minStrokeLength = 20f;

    JumpDrawManager JDM;
    List<Vector2> stroke = new List<Vector2>();

    void Start()
    {
        JDM = FindObjectOfType<JumpDrawManager>();
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            stroke.Add(touch.position);
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                CheckStroke();
        }
        else if (Input.GetMouseButton(0))
            stroke.Add(Input.mousePosition);
        else if (stroke.Count > 0)
            CheckStroke();
    }

    void CheckStroke()
    {
        List<Vector2> points = stroke;
        stroke = new List<Vector2>();
        if (text == null || PathLength(points) < minStrokeLength)
            return;

        List<Vector2> drawn = Normalise(Resample(points, 64));
        List<Vector2> shape = Normalise(ShapePoints(text));
        if (Mathf.Max(AverageNearest(drawn, shape), AverageNearest(shape, drawn)) <= maxDistance)
        {
            PlayerPrefs.SetInt("divescore", PlayerPrefs.GetInt("divescore") + 1);
            JDM.AS.PlayOneShot(JDM.pling);
            JDM.DrawNext();
        }
        else
        {
            JDM.AS.PlayOneShot(JDM.plingFail);
        }
    }

    // The shape's ink on a grid of about 48 x 48: opaque pixels if the texture has transparent
    // ones, otherwise dark pixels.
    static List<Vector2> ShapePoints(Texture2D tex)
    {
        int step = Mathf.Max(1, Mathf.Max(tex.width, tex.height) / 48);
        List<Vector2> opaque = new List<Vector2>(), dark = new List<Vector2>();
        bool transparent = false;
        for (int y = 0; y < tex.height; y += step)
        {
            for (int x = 0; x < tex.width; x += step)
            {
                Color c = tex.GetPixel(x, y);
                transparent |= c.a < 0.5f;
                if (c.a >= 0.5f)
                    opaque.Add(new Vector2(x, y));
                if (c.a >= 0.5f && (c.r + c.g + c.b) / 3f < 0.5f)
                    dark.Add(new Vector2(x, y));
            }
        }
        return transparent ? opaque : dark;
    }

    static float PathLength(List<Vector2> path)
    {
        float length = 0f;
        for (int i = 1; i < path.Count; i++)
            length += Vector2.Distance(path[i - 1], path[i]);
        return length;
    }

    // Spaces the stroke's points evenly along its path, so slow and fast parts weigh the same.
    static List<Vector2> Resample(List<Vector2> path, int count)
    {
        float interval = PathLength(path) / (count - 1);
        List<Vector2> points = new List<Vector2> { path[0] };
        float covered = 0f;
        for (int i = 1; i < path.Count; i++)
        {
            float segment = Vector2.Distance(path[i - 1], path[i]);
            while (segment > 0f && points.Count < count && covered + segment >= interval * points.Count)
                points.Add(Vector2.Lerp(path[i - 1], path[i], (interval * points.Count - covered) / segment));
            covered += segment;
        }
        return points;
    }

    // Centres the points and scales their longer side to 1, keeping the aspect ratio.
    static List<Vector2> Normalise(List<Vector2> points)
    {
        Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = -min;
        foreach (Vector2 p in points)
        {
            min = Vector2.Min(min, p);
            max = Vector2.Max(max, p);
        }
        float size = Mathf.Max(Mathf.Max(max.x - min.x, max.y - min.y), 1e-5f);
        List<Vector2> result = new List<Vector2>();
        foreach (Vector2 p in points)
            result.Add((p - (min + max) / 2f) / size);
        return result;
    }

    static float AverageNearest(List<Vector2> from, List<Vector2> to)
    {
        if (from.Count == 0 || to.Count == 0)
            return float.MaxValue;
        float sum = 0f;
        foreach (Vector2 a in from)
        {
            float nearest = float.MaxValue;
            foreach (Vector2 b in to)
                nearest = Mathf.Min(nearest, (a - b).sqrMagnitude);
            sum += Mathf.Sqrt(nearest);
        }
        return sum / from.Count;
    }
}
