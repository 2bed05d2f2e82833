/*
 * Builds a single mesh of skid-mark quads from a fixed-size ring of mark sections. AddSkidMark
 * stores a point with its normal and intensity, links it to the earlier mark whose index the
 * caller passes, and computes left and right edge points across the direction of travel. Callers
 * pass each returned index back as lastIndex to extend a strip, or -1 to start a new one.
 * LateUpdate rebuilds the whole mesh only on frames where a mark was added, with one quad for each
 * linked pair still in the ring. Start moves the object to the world origin.
 */
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Misc/Skidmarks")]
public partial class RCC_Skidmarks : MonoBehaviour { // Standart Mesh Based Skidmarks

    /// <summary>
    /// Read in Awake to size the ring.
    /// </summary>
    public int maxMarks = 1024;
    public float groundOffset, markWidth;
    markSection[] skidmarks;
    /// <summary>
    /// Counts every mark ever added and is never wrapped. A mark's slot is numMarks % maxMarks.
    /// </summary>
    int numMarks;
    bool updated;

    private partial class markSection {
        public float intensity;
        public int lastIndex;
        public Vector3 pos;
        public Vector3 normal;
        public Vector4 tangent;
        public Vector3 posl;
        public Vector3 posr;

        public markSection() {
            pos = Vector3.zero;
            normal = Vector3.zero;
            tangent = Vector4.zero;
            posl = Vector3.zero;
            posr = Vector3.zero;
        }
    }

    private void Start() {

        if (transform.position != Vector3.zero)
            transform.position = Vector3.zero;

    }

    private void Awake() {

        skidmarks = new markSection[maxMarks];
        for (int i = 0; i < maxMarks; i++)
            skidmarks[i] = new markSection();

        // Get mesh filter and create a new mesh if doesn't contain.
        if (GetComponent<MeshFilter>().mesh == null)
            GetComponent<MeshFilter>().mesh = new Mesh();

    }

    public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex) {

        // Intensity is capped at 1. A negative value stores nothing and returns -1, which callers
        // can pass back to start a new strip.
        if (intensity > 1)
            intensity = 1;

        if (intensity < 0)
            return -1;

        // Example: maxMarks 1024 and numMarks 1030 write into slot 6, replacing the section stored
        // there.
        markSection curr = skidmarks[numMarks % maxMarks];
        curr.pos = pos + normal * groundOffset;
        curr.normal = normal;
        curr.intensity = intensity;
        curr.lastIndex = lastIndex;

        if (lastIndex != -1) {

            var last = skidmarks[lastIndex % maxMarks];
            var dir = curr.pos - last.pos;
            // The cross product of travel direction and surface normal points sideways, and posl
            // and posr sit half the width on each side. Example: markWidth 0.3 puts each edge 0.15
            // from pos. A zero direction normalizes to zero, so both edges fall on pos.
            var tangent = Vector3.Cross(dir, normal).normalized;
            curr.posl = curr.pos + tangent * markWidth * .5f;
            curr.posr = curr.pos - tangent * markWidth * .5f;
            curr.tangent = new Vector4(tangent.x, tangent.y, tangent.z, 1);

            // A strip's first mark has no direction of its own, so it takes this segment's tangent
            // and edges. Without them the first quad would have no width.
            if (last.lastIndex == -1) {
                last.tangent = curr.tangent;
                last.posl = last.pos + tangent * markWidth * .5f;
                last.posr = last.pos - tangent * markWidth * .5f;
            }

        }

        numMarks++;
        updated = true;

        // Returns the unwrapped count, not the slot. Lookups wrap it with % maxMarks.
        return numMarks - 1;

    }

    private void LateUpdate() {

        if (!updated)
            return;

        updated = false;

        Mesh mesh = GetComponent<MeshFilter>().mesh;
        mesh.Clear();

        // Generating data arrays.
        int n = 0;
        int i;
        // The first pass only counts quads so the arrays can be sized exactly. A mark counts when
        // it has a predecessor whose index is above numMarks - maxMarks. Example: numMarks 1030
        // and maxMarks 1024 need a predecessor index above 6.
        for (i = 0; i < numMarks && i < maxMarks; i++) {
            if (skidmarks[i].lastIndex != -1) {
                if (skidmarks[i].lastIndex > numMarks - maxMarks)
                    n++;
            }
        }

        Vector3[] vertices = new Vector3[n * 4];
        Vector3[] normals = new Vector3[n * 4];
        Vector4[] tangents = new Vector4[n * 4];
        Color[] colors = new Color[n * 4];
        Vector2[] uvs = new Vector2[n * 4];
        int[] triangles = new int[n * 6];

        n = 0;

        // Uses the same test as the counting pass, so n ends equal to the array size.
        for (int j = 0; j < numMarks && j < maxMarks; j++) {

            if (skidmarks[j].lastIndex != -1) {

                if (skidmarks[j].lastIndex > numMarks - maxMarks) {

                    var curr = skidmarks[j];
                    var last = skidmarks[curr.lastIndex % maxMarks];
                    vertices[n * 4] = last.posl;
                    vertices[n * 4 + 1] = last.posr;
                    vertices[n * 4 + 2] = curr.posl;
                    vertices[n * 4 + 3] = curr.posr;

                    normals[n * 4] = last.normal;
                    normals[n * 4 + 1] = last.normal;
                    normals[n * 4 + 2] = curr.normal;
                    normals[n * 4 + 3] = curr.normal;

                    tangents[n * 4] = last.tangent;
                    tangents[n * 4 + 1] = last.tangent;
                    tangents[n * 4 + 2] = curr.tangent;
                    tangents[n * 4 + 3] = curr.tangent;

                    // Black vertex color, with the mark's intensity carried in alpha.
                    colors[n * 4] = new Color(0, 0, 0, last.intensity);
                    colors[n * 4 + 1] = new Color(0, 0, 0, last.intensity);
                    colors[n * 4 + 2] = new Color(0, 0, 0, curr.intensity);
                    colors[n * 4 + 3] = new Color(0, 0, 0, curr.intensity);

                    // U runs across the mark from left to right edge, and V runs from the previous
                    // mark to the current one.
                    uvs[n * 4] = new Vector2(0, 0);
                    uvs[n * 4 + 1] = new Vector2(1, 0);
                    uvs[n * 4 + 2] = new Vector2(0, 1);
                    uvs[n * 4 + 3] = new Vector2(1, 1);

                    // Two triangles per quad, (0, 2, 1) and (2, 3, 1) relative to the quad's first
                    // vertex, filled out of order to set this winding.
                    triangles[n * 6] = n * 4;
                    triangles[n * 6 + 2] = n * 4 + 1;
                    triangles[n * 6 + 1] = n * 4 + 2;
                    triangles[n * 6 + 3] = n * 4 + 2;
                    triangles[n * 6 + 5] = n * 4 + 1;
                    triangles[n * 6 + 4] = n * 4 + 3;

                    n++;

                }
            }

        }

        // Vertices go in before triangles. After Clear, the triangle indices must refer to
        // vertices that already exist.
        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.tangents = tangents;
        mesh.triangles = triangles;
        mesh.colors = colors;
        mesh.uv = uvs;

    }

}
