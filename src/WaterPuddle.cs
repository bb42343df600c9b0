/*
 * Trigger zone that turns a player's water trail on when the player's shadow collider enters it
 * and off when it leaves. Only colliders tagged "PlayerShadow" count, and their parent object must
 * carry the PlayerScript.
 */
using UnityEngine;

public class WaterPuddle : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        string tagCharacterShadow = other.tag;
        if ("PlayerShadow" == tagCharacterShadow)
        {
            Transform parent = other.transform.parent;
            PlayerScript ps = parent.GetComponent<PlayerScript>();
            // The trail is added first, and only then receives the player script, which it needs
            // before its Update does anything.
            ps.AddWaterTrail();
            ps.mWaterTrail.GetComponent<WaterTrail>().SetPlayerScript(ps);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        string tagCharacterShadow = other.tag;
        if ("PlayerShadow" == tagCharacterShadow)
        {
            Transform parent = other.transform.parent;
            PlayerScript ps = parent.GetComponent<PlayerScript>();
            ps.RemoveWaterTrail();
        }
    }
}
