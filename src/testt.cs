/*
 * Avatar preview tool: buttons step the ToolAvatar hair id through 0..56 and the skin through
 * 1..3, wrapping at each end, and Update copies both values into labels every frame. save hides
 * the panel, requests a screenshot named from the two values, then shows the panel again after
 * half a second through Invoke. drawStat rebuilds a green quad from four marker transforms.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


public class testt : MonoBehaviour {
    private long totalSecond;
    private DateTime last;
    public GameObject[] listPos;
    public ToolAvatar avatar;


    private float radCircle = 3f;
    private float theta_scale = 0.1f;


    public UnityEngine.Mesh CreateMesh() {
        return new Mesh();
    }

    public void drawStat() {
        Mesh m = GetComponent<MeshFilter>().mesh;
        m.Clear();

        // The quad uses the local positions of listPos[0..3], so listPos needs at least four
        // entries; it is split into triangles 0-1-2 and 0-2-3, and the UVs reuse each position's x
        // and y.
        Vector3[] vertices = new Vector3[] { listPos[0].transform.localPosition,
                                              listPos[1].transform.localPosition,
                                              listPos[2].transform.localPosition,
                                              listPos[3].transform.localPosition };



        Vector2[] uvs = new Vector2[] {         new Vector2(listPos[0].transform.localPosition.x, listPos[0].transform.localPosition.y) ,
                                                new Vector2(listPos[1].transform.localPosition.x, listPos[1].transform.localPosition.y),
                                              new Vector2(listPos[2].transform.localPosition.x,listPos[2].transform.localPosition.y),
                                              new Vector2(listPos[3].transform.localPosition.x, listPos[3].transform.localPosition.y)
                                             };

        int[] triangles = new int[] { 0, 1, 2,
                                      0, 2, 3  };



        m.vertices = vertices;
        m.uv = uvs;

        Color col = new Color(0, 1, 0);
        Color[] colours = new Color[vertices.Length];
        for (int i = 0; i < vertices.Length; ++i) {
            colours[i] = col;
        }
        m.colors = colours;

        m.triangles = triangles;

        m.RecalculateNormals();
    }
    public void save() {
        panel.SetActive(false);
        // For hair 12 and skin 2, the file is hero_12_2.png; the panel is hidden before the
        // capture request and shown again by active after 0.5 s.
        Application.CaptureScreenshot("hero_" + avatar.playerID + "_" + avatar.colorSkin + ".png");
        Invoke("active", 0.5f);
    }
    public void active() {
        panel.SetActive(true);
    }
    public void buttonNextHair() {
        avatar.playerID += 1;
        if (avatar.playerID > 56)
            avatar.playerID = 0;
        avatar.changeHair(avatar.playerID);
    }
    public void buttonPreviousHair() {
        avatar.playerID -= 1;
        if (avatar.playerID < 0)
            avatar.playerID = 56;
        avatar.changeHair(avatar.playerID);
    }
    public void buttonNextSkin() {
        avatar.colorSkin += 1;
        if (avatar.colorSkin > 3)
            avatar.colorSkin = 1;
        avatar.changeBody(avatar.colorSkin);
    }
    public void buttonPreviousSkin() {
        avatar.colorSkin -= 1;
        if (avatar.colorSkin < 1)
            avatar.colorSkin = 3;
        avatar.changeBody(avatar.colorSkin);
    }
    // Use this for initialization
    void Start() {
        // Each step back also applies the look, so the first avatar shown is one step before
        // ToolAvatar's starting values; for example, a hair id of 0 becomes 56.
        buttonPreviousSkin();
        buttonPreviousHair();
    }

    /// <summary>
    /// Steps theta by 0.1 from 0 while it stays below 2π, writing 63 points (theta 0 to 6.2) on a
    /// 300-unit radius at z = 1; the LineRenderer must already hold that many positions.
    /// </summary>
    private void DrawCircle(LineRenderer lr) {
        int i = 0;

        for (float theta = 0; theta < 2 * Mathf.PI; theta = theta + theta_scale) {
            float x = radCircle*100 * Mathf.Cos(theta);
            float y = radCircle*100 * Mathf.Sin(theta);

            Vector3 pos = new Vector3(x, y, 1);
            lr.SetPosition(i, pos);
            i++;
        }
    }
    /// <summary>
    /// Whole seconds since iDate; the cast truncates, and a future date gives a negative result.
    /// </summary>
    public static int calculatingTimePass(DateTime iDate) {
        long elapsedTicks = DateTime.Now.Ticks - iDate.Ticks;
        return (int)TimeSpan.FromTicks(elapsedTicks).TotalSeconds;
    }

    // Update is called once per frame
    void Update() {
        labelHair.text = "" + avatar.playerID;
        labelSkin.text = "" + avatar.colorSkin;

    }
    public Text labelHair;
    public Text labelSkin;
    public GameObject panel;

    private float time;
}
