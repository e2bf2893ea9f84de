/*
 * Controls one puzzle piece: dragging, dropping and clicking to turn it, each gated by
 * PuzzleControl's level and win flag. Start records the start position, parses the piece number
 * from the object name, and turns the piece by a random 90, 180 or 270 degrees, so it never starts
 * upright.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;
using System;
using UnityEngine.SceneManagement;
using Proyecto26;

public class TouchRotate : MonoBehaviour
{
    float[] angles = { 90f, 180f, 270f };
    private Vector3 initPos;
    public PuzzleControl pc;
    private int index;
    private bool correct;

    // Start is called before the first frame update
    void Start()
    {
        correct = false;
        initPos = transform.position;

        if (name != "exit")
        {
            // Takes the text after the first five characters of the name, e.g. "piece3" gives
            // index 3; a name too short or not numeric there throws.
            index = Int32.Parse(name.Substring(5));
        }
        transform.Rotate(0f, 0f, angles[UnityEngine.Random.Range(0, 3)]);
    }
    public void DragPiece()
    {
        // Level 2 pieces can always be dragged, level 1 pieces only until they snap into place,
        // and level 0 pieces never.
        if (pc.GetDiff() == 2 || (!correct && pc.GetDiff() == 1))
        {
            if (!pc.getWin())
            {
                Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                transform.position = new Vector3(position.x, position.y, -1);
            }
        }
    }

    public void DropPiece()
    {
        if (pc.GetDiff() != 0 && !pc.getWin())
        {
            var viewPos = Camera.main.WorldToViewportPoint(transform.position);
            // A drop outside the viewport sends the piece back to its start.
            if (viewPos.x > 1 || viewPos.x < 0 || viewPos.y < 0 || viewPos.y > 1)
            {
                transform.position = initPos;
            }

            // Within 30 units of its own cell the piece snaps there and is marked correct, which
            // stops further drags at level 1.
            if (Vector3.Distance(transform.localPosition, pc.GetPosition(index)) < 30f)
            {
                transform.localPosition = pc.GetPosition(index);
                correct = true;
            }
        }
    }

    public void ClickPiece()
    {
        // Turning is disabled at level 1, where GetDifficult has already set the pieces upright.
        if (pc.GetDiff() != 1 && !pc.getWin())
            transform.Rotate(0f, 0f, 90f);
    }

}
