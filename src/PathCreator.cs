using UnityEngine;

/// <summary>
/// The path of a fishies path level, drawn with its LineRenderer from startObject through each
/// drag handle in order.
/// </summary>
public class PathCreator : MonoBehaviour
{
    public Transform startObject;
    public Transform[] IntermediateObject;
    /// <summary>
    /// True while a handle is dragged: the drawn path follows it every frame.
    /// </summary>
    public bool genPath;

    private void Start()
    {
        drawPath();
    }

    public void Update()
    {
        if (genPath)
        {
            drawPath();
        }
    }

    /// <summary>
    /// Greys the handles once the path is fixed.
    /// </summary>
    public void setGrayscale()
    {
        foreach (Transform handle in IntermediateObject)
        {
            handle.GetComponent<SpriteRenderer>().color = Color.gray;
        }
    }

    public Vector3[] getRealPath()
    {
        Vector3[] path = new Vector3[IntermediateObject.Length + 1];
        path[0] = startObject.position;
        for (int i = 0; i < IntermediateObject.Length; i++)
        {
            path[i + 1] = IntermediateObject[i].position;
        }
        return path;
    }

    private void drawPath()
    {
        LineRenderer line = GetComponent<LineRenderer>();
        Vector3[] path = getRealPath();
        line.positionCount = path.Length;
        line.SetPositions(path);
    }
}
