/*
 * Draws a flame ribbon behind this object as a mesh on a separate world-space object. Each frame
 * it keeps up to ten Points, lays them out in a line behind the object, drops the ones older than
 * lifeTime, and rebuilds a camera-facing strip that widens toward the newest point.
 */
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// One trail sample, with its creation time and position; lineBreak leaves no triangles between it
/// and the next point.
/// </summary>
[System.Serializable]
public class Point
{
    public float timeCreated;
    public Vector3 position;
    public bool lineBreak;
    
    public Point () {
        this.timeCreated = 0.0f;
        this.lineBreak = false;
    }
}

[System.Serializable]
public class FlameTrail : MonoBehaviour
{
    public UnityScript.Lang.Array points = new UnityScript.Lang.Array();
    public bool emit = true;
    public Material material;
    public float lifeTime = 0.1f;
    public float size = 3.0f;
    public Color color = Color.white;
    public float length = 2.0f;
    public float positionFix = 1.0f;
    public float positionFixY = 0.0f;
    public float uvLengthScale = 0.02f;
    private GameObject o;

    /// <summary>
    /// OnEnable runs before Start, so this usually returns early.
    /// </summary>
    public void Start () {
        // OnEnable has made the trail already.
        if (o != null) return;
        o = new GameObject("Trail");
        // The trail object is unparented and at the origin with no rotation, so world-space vertex
        // positions can be written into its mesh directly.
        o.transform.parent = null;
        o.transform.position = Vector3.zero;
        o.transform.rotation = Quaternion.identity;
        o.transform.localScale = Vector3.one;
        o.AddComponent(typeof(MeshFilter));
        o.AddComponent(typeof(MeshRenderer));
        o.renderer.material = material;
    }

    public void OnEnable () {
        o = new GameObject("Trail");
        o.transform.parent = null;
        o.transform.position = Vector3.zero;
        o.transform.rotation = Quaternion.identity;
        o.transform.localScale = Vector3.one;
        o.AddComponent(typeof(MeshFilter));
        o.AddComponent(typeof(MeshRenderer));
        o.renderer.material = material;
    }

    /// <summary>
    /// Each enable builds a new trail object, so each disable destroys it.
    /// </summary>
    public void OnDisable () {
        Destroy(o);
    }

    public void Update () {
        if (emit) {
            float timeSpan = 0.0f;
            // Refills to ten points, each created 0.1 s later than the last, so they expire one
            // after another instead of all at once.
            while (points.length < 10) {
                Point point = new Point();
                point.position = this.transform.position;
                point.timeCreated = Time.time + timeSpan;
                timeSpan += 0.1f;
                points.Add(point);
            }
        }
        MeshRenderer mr = (MeshRenderer)o.GetComponent(typeof(MeshRenderer));
        
        // With fewer than three points the strip is hidden and not rebuilt.
        if (points.length < 3) {
            mr.enabled = false;
            return;
        }
        mr.enabled = true;

        Vector3 lookDir = this.transform.TransformDirection(Vector3.forward);
        Vector3 upDir = this.transform.TransformDirection(Vector3.up);
        int i;
        // Positions are recomputed every frame. Point i sits (n-1-i)*length behind the origin at
        // positionFix back: with ten points and length 2, point 0 is 18 units further back and the
        // last point is at the origin.
        for (i = 0; i < points.length; i++) {
            ((Point)points[i]).position = this.transform.position - lookDir * positionFix+(i-points.length+1)*lookDir*length+positionFixY*upDir;
        }

        // Backwards, so that a removal skips no point.
        for (i = points.length - 1; i >= 0; i--) {
            Point point = (Point)points[i];
            // Points created in the future have a negative age and survive until their time
            // passes.
            if (Time.time-point.timeCreated > lifeTime) {
                points.RemoveAt(i);
            }
        }

        if (points.length > 1) {
            Vector3[] vertices = new Vector3[points.length*2];
            Vector2[] uv = new Vector2[points.length*2];
            int[] triangles = new int[(points.length-1) * 6];
            Color[] colors = new Color[points.length*2];

            i = 0;
            // Width grows by size per point: with size 3, points get widths 3, 6, 9 and so on,
            // half on each side.
            float widthScaled = size;

            foreach (Point point in points) {
                // calculate normal for triangles
                Vector3 p;
                if (i == 0) {
                    p = point.position - ((Point)points[i+1]).position;
                }
                else {
                    p = ((Point)points[i-1]).position - point.position;
                }
                Vector3 v = Camera.main.transform.position - point.position;
                // The normal is perpendicular both to the segment and to the view from the camera,
                // so the ribbon faces the camera.
                Vector3 normal = Vector3.Cross(p, v).normalized;

                vertices[i*2] = point.position + normal * (widthScaled*0.5f);
                vertices[i*2+1] = point.position + -normal * (widthScaled*0.5f);
            
                colors[i*2] = colors[i*2+1] = color;

                // With ten points, u runs 1, 0.93 and so on down to 0.37 along the trail.
                float alpha = 0.7f/points.length;
                uv[i*2] = new Vector2(1-alpha*i, 0);
                uv[i*2+1] = new Vector2(1-alpha*i, 1);

                // Each segment adds two triangles (six indices) joining this point's vertex pair
                // to the previous one.
                if (i > 0 && !((Point)points[i-1]).lineBreak) {
                    triangles[(i-1)*6] = i*2-2;
                    triangles[(i-1)*6+1] = i*2-1;
                    triangles[(i-1)*6+2] = i*2;
                    triangles[(i-1)*6+3] = i*2+1;
                    triangles[(i-1)*6+4] = i*2;
                    triangles[(i-1)*6+5] = i*2-1;
                }

                widthScaled += size;
                i++;
            }

            Mesh mesh = ((MeshFilter)o.GetComponent(typeof(MeshFilter))).mesh;
            // Clearing first keeps the old triangles from indexing past a new, shorter vertex
            // array.
            mesh.Clear();
            mesh.vertices = vertices;
            mesh.colors = colors;
            mesh.uv = uv;
            mesh.triangles = triangles;
        }
    }
}
