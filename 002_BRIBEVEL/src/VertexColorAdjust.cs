/*
 * Recolors mesh vertex colors in the editor. It gathers the MeshFilters on its own object and
 * below it, plus a SkinnedMeshRenderer on its own object, and keeps each original mesh. Whenever
 * hue, saturation or brightness change, Update swaps in copies whose colors are shifted in HSV
 * space, and ResetFilters puts the originals back. Nested adjusters split the hierarchy between
 * them. In play mode the component removes itself and leaves the meshes as they are.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[ExecuteInEditMode]
public class VertexColorAdjust : MonoBehaviour
{
    /// <summary>
    /// Pairs a filter with the mesh it had before recoloring, so the change can be undone.
    /// </summary>
    [System.Serializable]
    private class FilterPair
    {
        public MeshFilter Filter;
        public Mesh OriginalMesh;

        public FilterPair(MeshFilter Filter,Mesh OriginalMesh)
        {
            this.Filter = Filter;
            this.OriginalMesh = OriginalMesh;
        }
    }
    [SerializeField]
    private List<FilterPair> _filterList;

    [SerializeField]
    private SkinnedMeshRenderer _skinnedMeshRenderer;

    [SerializeField]
    private Mesh _originalSkinnedMesh;
    [SerializeField][Range(0,4)]
    private float _saturation = 1;

    [SerializeField][Range(0, 10)]
    private float _brightness = 1;

    [SerializeField]
    private float _hue;
    /// <summary>
    /// These start at -1 so the first Update after loading sees a change and recolors.
    /// </summary>
    private float _lastBrightess = -1;
    private float _lastSaturation = -1;
    private float _lastHue = -1;

    void ResetFilters()
    {
        foreach (var filter in _filterList)
        {
            filter.Filter.sharedMesh = filter.OriginalMesh;
        }

        if(_skinnedMeshRenderer != null)
        {
            _skinnedMeshRenderer.sharedMesh = _originalSkinnedMesh;
        }
    }



    private void Start()
    {

        // In play mode the component destroys itself, so recoloring happens only in the editor.
        if (Application.isPlaying)
        {
            Destroy(this);
            return;
        }

        
       
        if (_filterList == null || _filterList.Count == 0)
        {

            CollectFilters();
        }

    }


    [ContextMenu("Collect")]
    public void CollectFilters()
    {
        // The old meshes are restored first, so recollecting never saves a recolored copy as an
        // original.
        if(_filterList!= null && _filterList.Count > 0)
        {
            ResetFilters();
        }

        _filterList = new List<FilterPair>();
        // GetComponentsInParent includes this object, so it is removed from the list. Every other
        // ancestor adjuster then gives up each filter this one claims, which keeps a filter out of
        // two lists.
        var parentAdjusts = GetComponentsInParent<VertexColorAdjust>().ToList();
        parentAdjusts.Remove(this);
        //look for own filter
        var mine = GetComponent<MeshFilter>();
        if (mine != null)
        {

            foreach(var parentAdjust in parentAdjusts)
            {
                parentAdjust.RemoveFilterFromList(mine);
            }
            _filterList.Add(new FilterPair(mine, mine.sharedMesh));
        }

        _filterList.AddRange(CollectMeshFiltersInChildren(transform, parentAdjusts));
        Debug.Log("Collect");
        _skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
        if(_skinnedMeshRenderer != null)
        {
            _originalSkinnedMesh = _skinnedMeshRenderer.sharedMesh;
        }
    }

    private void OnDestroy()
    {
        if (Application.isPlaying)
        {
            return;
        }

        ResetFilters();

    }
  
    /// <summary>
    /// Walks the hierarchy depth first and appends each MeshFilter it finds straight to
    /// _filterList. A child with its own adjuster is skipped together with its whole subtree, which
    /// that adjuster collects instead.
    /// </summary>
    private List<FilterPair> CollectMeshFiltersInChildren(Transform parent, List<VertexColorAdjust> parentAdjusts)
    {
        List<FilterPair> filterList = new List<FilterPair>();
        for (int i = 0; i < parent.childCount; i++)
        {
            var child = parent.GetChild(i);

            if (child.GetComponent<VertexColorAdjust>() != null)//a child has his own adjuster==>don't collect
                continue;

            var filter = child.GetComponent<MeshFilter>();
            if (filter != null)
            {
                foreach (var parentAdjust in parentAdjusts)
                {
                    parentAdjust.RemoveFilterFromList(filter);
                }
                _filterList.Add(new FilterPair(filter, filter.sharedMesh));
            }

            filterList.AddRange(CollectMeshFiltersInChildren(child, parentAdjusts));
        }

        return filterList;
    }

    /// <summary>
    /// Restores the filter's original mesh before dropping it. Returning right after Remove stops
    /// the foreach from going on over the changed list.
    /// </summary>
    public void RemoveFilterFromList(MeshFilter filter)
    {
        foreach (var pair in _filterList)
        {
            if (pair.Filter == filter)
            {
                pair.Filter.sharedMesh = pair.OriginalMesh;
                _filterList.Remove(pair);
                return;
            }
        }
    }

    void Update()
    {
        if (Application.isPlaying)
            return;

        // Recollects only when there is also no skinned renderer; with one assigned, an empty
        // filter list stays empty.
        if (_filterList ==null || _filterList.Count ==0)//in editMode come back after Unity reset
        {
            if(_skinnedMeshRenderer == null)
            {
                CollectFilters();
            }
           
        }

        // Each change rebuilds every mesh from the saved originals, not from the current ones, so
        // repeated edits never stack.
        if (_lastBrightess != _brightness || _hue != _lastHue || _saturation != _lastSaturation)
        {
            foreach (var filter in _filterList)
            {
                filter.Filter.sharedMesh = Apply(filter.OriginalMesh);
            }


            if(_skinnedMeshRenderer != null)
            {
                _skinnedMeshRenderer.sharedMesh = Apply(_originalSkinnedMesh);
            }

            _lastBrightess = _brightness;
            _lastHue = _hue;
            _lastSaturation = _saturation;
        }

    }

    private Mesh Apply(Mesh originalMesh)
    {
        // Instantiate makes a new mesh on each call. Colors are read from the original, and a mesh
        // without vertex colors gives an empty array and is copied unchanged.
        Mesh newMesh = Instantiate(originalMesh);

        var colors = newMesh.colors;
        var originalColors = originalMesh.colors;
        for (int i = 0; i < colors.Length; i++)
        {
            var color = RGBtoHSV(originalColors[i]);
            // Hue is in degrees here; the shifted hue is wrapped into 0..360.
            color.x = Mathf.Repeat(color.x + _hue, 360f);
            // Saturation and brightness are scaled by the slider values without clamping, so a
            // value of 1 leaves them as they were.
            color.y *= _saturation;
            color.z *= _brightness;
            colors[i] = HSVtoRGB(color);
        }

        newMesh.colors = colors;

        return newMesh;
    }

    /// <summary>
    /// Returns hue in degrees from 0 to under 360 in x, saturation and value in y and z, and alpha
    /// in w. For example, (0, 0.5, 1) has blue as max and a delta of 1, so hue = (4 + (0 - 0.5) /
    /// 1) * 60 = 210.
    /// </summary>
    public static Vector4 RGBtoHSV(Color color)
    {
        float r = color.r;
        float g = color.g;
        float b = color.b;

        float min = 0;
        float max = 0;
        float delta = 0;

        float outh = 0;
        float outs = 0;
        float outv = 0;

        //find min,max,delta
        min = Mathf.Min(new float[] { r, g, b });
        max = Mathf.Max(new float[] { r, g, b });

        outv = max;//v
        
        delta = max - min;

        if (max != 0)
        {
            outs = delta / max;
        }
        else
        {
            // set it to black with no saturation.
            outs = 0;
            // A hue of -1 marks black. With saturation at 0, HSVtoRGB never reads the hue.
            outh = -1;
            return new Vector4(outh, outs, outv, color.a);
        }

        // A grey with max above 0 has delta 0, so the hue below comes out as NaN. Its saturation
        // is 0, though, so HSVtoRGB takes the grey branch without reading the hue.
        if (r == max)
        {
            outh = (g - b) / delta;
        }
        else if (g == max)
        {
            outh = 2 + (b - r) / delta;
        }
        else
        {
            outh = 4 + (r - g) / delta;
        }

        outh *= 60;
        if (outh < 0)
        {
            outh += 360;
        }
        
        return new Vector4(outh, outs, outv, color.a);
    }


    /// <summary>
    /// Reverses RGBtoHSV for hue in degrees. The hue picks one of six 60-degree sectors, and f is
    /// the position within that sector. For example, (210, 1, 1) gives i 3, f 0.5, p 0, q 0.5 and t
    /// 0.5, and case 3 returns (0, 0.5, 1).
    /// </summary>
    public static Color HSVtoRGB(Vector4 hsva)
    {
        float outr = 0;
        float outg = 0;
        float outb = 0;

        float inh = hsva.x;
        float ins = hsva.y;
        float inv = hsva.z;

        if (ins == 0)
        {
            outr = outg = outb = inv;
            return new Color(outr,outg,outb,hsva.w);
        }

        inh /= 60;
        int i = Mathf.FloorToInt(inh);
        float f = inh - i;
        float p = inv * (1 - ins);
        float q = inv * (1 - ins * f);
        float t = inv * (1 - ins * (1 - f));
        switch (i)
        {
            case 0:
                outr = inv;
                outg = t;
                outb = p;
                break;

            case 1:
                outr = q;
                outg = inv;
                outb = p;
                break;

            case 2:
                outr = p;
                outg = inv;
                outb = t;
                break;

            case 3:
                outr = p;
                outg = q;
                outb = inv;
                break;

            case 4:
                outr = t;
                outg = p;
                outb = inv;
                break;

            // Handles sector 5, which is hue 300 to under 360, as well as any index outside 0 to
            // 4.
            default:
                outr = inv;
                outg = p;
                outb = q;
                break;
        }

        return new Color(outr,outg,outb,hsva.w);
    }


}
