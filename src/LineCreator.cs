/*
 * Draws lines over 2D colliders. A "Paintable" hit turns painting on and a "Player" hit turns it
 * off. Pressing the left button while painting spawns a Line prefab, and each frame after that
 * feeds it the mouse position until the button is released or painting turns off.
 */
using UnityEngine;

public class LineCreator : MonoBehaviour
{
    [SerializeField]
    private GameObject linePrefab;

    private Line activeLine;

    /// <summary>
    /// Carries over between frames, so a collider with neither tag keeps the last state.
    /// </summary>
    private bool inPaint;

    // Update is called once per frame
    void Update()
    {
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition); 

        RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector2.zero);

        if (hit.collider == null)
        {
            // Releasing the button off every collider still ends the line.
            if (!Input.GetMouseButton(0)) activeLine = null;
            return;
        }

        Debug.Log(hit.transform.name);
        Debug.Log(Input.mousePosition);

        if (hit.collider.CompareTag("Player"))
        {
            inPaint = false;
        }

        if (hit.collider.CompareTag("Paintable"))
        {
            inPaint = true;
        }

        if (inPaint && Input.GetMouseButtonDown(0))
        {
            GameObject lineOBJ = Instantiate(linePrefab);
            activeLine = lineOBJ.GetComponent<Line>();
        }

        // Clearing activeLine ends the stroke, and the next press spawns a new Line rather than
        // extending this one.
        if (!inPaint || Input.GetMouseButtonUp(0))
        {
            activeLine = null;
        }

        if (activeLine != null && inPaint)
        {
            activeLine.UpdatingLine(mousePos);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space clears inPaint only after this frame's drawing has run.
            inPaint = false;
            Debug.Log("space!");
        }
    }
}
