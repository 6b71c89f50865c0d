/*
 * Draws a drag line with the mouse and launches a striker from where the drag started. A press
 * creates a two-point LineRenderer, holding moves its end, and release stores the drag vector in
 * the static offsetPos, spawns a striker for one second, then drops and destroys the line. A press
 * only starts a line while isturn is true and AppController.IsgameOver is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawLine : MonoBehaviour
{
    /// <summary>
    /// Line being drawn; null between drags, which is what lets the release and drag branches run
    /// only after a press.
    /// </summary>
    private LineRenderer line;
    private Vector3 mousePos;
    public Material material;

    private int currLines;
    public bool isturn;

    public GameObject striker;
    public GameObject[] allStrikers;

    public bool isMultiplayer;

    /// <summary>
    /// Drag vector from start to end, e.g. press at (0,0) and release at (2,1) gives (2,1,0), since
    /// both points share z.
    /// </summary>
    public static Vector3 offsetPos;
    // Start is called before the first frame update
    void Start()
    {
        isturn = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && isturn && !AppController.IsgameOver)
        {
            if (line == null)
            { createLine(); }
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Both endpoints use this fixed z, so offsetPos has no depth part.
            mousePos.z = -0.01f;
            line.SetPosition(0, mousePos);
            line.SetPosition(1, mousePos);
        }
        else if (Input.GetMouseButtonUp(0) && line != null)
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = -0.01f;
            line.SetPosition(1, mousePos);
            offsetPos = line.GetPosition(1) - line.GetPosition(0);
            GameObject newStriker = null;
            if (!isMultiplayer)
            {
                if (AppController.isMusic)
                {
                    GetComponent<AudioSource>().Play();
                }
                newStriker = Instantiate(striker, line.GetPosition(0), transform.rotation);
            }
            else
            {
                if (AppController.isMusic)
                {
                    GetComponent<AudioSource>().Play();
                }
                // In multiplayer the prefab is picked by InstantiatePens.turnUpdater, which must
                // be a valid index into allStrikers.
                newStriker = Instantiate(allStrikers[InstantiatePens.turnUpdater], line.GetPosition(0), transform.rotation);
            }
            Destroy(newStriker, 1.0f);
            line = null;
            currLines++;
            // createLine parents the line to this object, so child 0 is taken to be that line.
            Destroy(transform.GetChild(0).gameObject);
        }
        else if (Input.GetMouseButton(0) && line != null)
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = -0.01f;
            line.SetPosition(1, mousePos);
        }

    }

    private void createLine()
    {
        // currLines only makes each line's name distinct.
        line = new GameObject("Line" + currLines).AddComponent<LineRenderer>();
        line.transform.SetParent(this.transform);
        line.material = material;
        line.SetVertexCount(2);
        line.SetWidth(0.1f, 0.1f);
        line.useWorldSpace = true;
    }
}
