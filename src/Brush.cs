using UnityEngine;

public class Brush : MonoBehaviour
{
    [SerializeField]
    private GameObject brush;
    private LineRenderer currentLineRender;

    private Vector2 lastPos;

    void Update()
    {
        Brushing();
    }

    /// <summary>
    /// Draws a line while the button is held over any collider and ends it on release.
    /// </summary>
    public void Brushing()
    {
        Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        Vector2 mousePos2D = new Vector2(mouse.x, mouse.y);

        RaycastHit2D hit = Physics2D.Raycast(mousePos2D, Vector2.zero);

        if (hit.collider == null)
        {
            // Releasing the button off every collider still ends the line.
            if (!Input.GetKey(KeyCode.Mouse0)) currentLineRender = null;
            return;
        }

        Debug.Log(hit.transform.name);

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            CreateBrush();
        }

        if (Input.GetKey(KeyCode.Mouse0))
        {
            // Points are only added when the mouse has moved, so holding still adds no duplicates.
            // If the press began off a collider, no line exists yet and nothing is drawn.
            if(hit.collider != null && currentLineRender != null && mousePos2D != lastPos)
            {
                AddBrushPoint(mousePos2D);
                lastPos = mousePos2D;
            }
        }

        else
        {
            currentLineRender = null;
        }

    }

    public void CreateBrush()
    {
        Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        Vector2 mousePos2D = new Vector2(mouse.x, mouse.y);

        RaycastHit2D hit = Physics2D.Raycast(mousePos2D, Vector2.zero);

        if(hit.collider != null)
        {
            Debug.Log("Something was hit");
            GameObject brushInstance = Instantiate(brush);
            currentLineRender = brushInstance.GetComponent<LineRenderer>();

            // The prefab's LineRenderer needs at least two positions for these writes.
            currentLineRender.SetPosition(0, mousePos2D);
            currentLineRender.SetPosition(1, mousePos2D);
        }
    }

    /// <summary>
    /// Appends the point to the end of the current line.
    /// </summary>
    public void AddBrushPoint(Vector2 pointPos)
    {
        currentLineRender.positionCount++;
        int positionIndex = currentLineRender.positionCount - 1;
        currentLineRender.SetPosition(positionIndex, pointPos);
    }

}
