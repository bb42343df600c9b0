/*
 * Dresses a layered sprite character by swapping the sprites of its child renderers. init sorts
 * child SpriteRenderers by tag into body, hair, shoes and coat parts, and the change methods look
 * up replacement sprites by name in the set returned by Util.getAvatarPlayer. The change methods
 * do nothing until init has filled the arrays and hair renderer, so init comes first.
 * initSkinPlayer fetches the player record for its skin and head ids and applies them with the
 * given coat and shoe colors; Start does this itself when playerID is non-zero.
 */
using UnityEngine;
using System.Collections.Generic;
using weldarel;
public class ToolAvatar : MonoBehaviour
{
    GameObject[] body;
    GameObject[] shoes;
    GameObject[] coat;
    SpriteRenderer hair;
    public int colorSkin = 1;
    public int colorCoat;
    public int colorShoes;
    /// <summary>
    /// Zero makes Start leave the current sprites unchanged.
    /// </summary>
    public int playerID = 0;
    // Use this for initialization
    void Start()
    {
        init();
        if (playerID != 0)
        {
            initSkinPlayer(playerID, colorCoat, colorShoes);
        }
    }
    public void initSkinPlayer(int playerID, int colorCoat, int colorShoes)
    {
        this.playerID = playerID;
        this.colorCoat = colorCoat;
        this.colorShoes = colorShoes;
        PlayerModel playerM = DataBaseModel.getInstanse().getPlayer(playerID);
        changeBody(playerM.skin);
        changeHair(playerM.head);
        changeClothes(colorCoat);
        changeShoes(colorShoes);
    }
    public void init()
    {
        // A null hair renderer stands for init not having run, so later calls skip the scan; if no
        // child is tagged Hair, each call rescans and rebuilds the arrays. Inactive children are
        // included in the scan.
        if (hair == null)
        {
            List<GameObject> lstShoes = new List<GameObject>();
            List<GameObject> lstCoat = new List<GameObject>();
            SpriteRenderer[] listRenderers = this.GetComponentsInChildren<SpriteRenderer>(true);
            List<GameObject> lstBody = new List<GameObject>();
            for (int i = 0; i < listRenderers.Length; i++)
            {
                // Renderers with any other tag are ignored; with several Hair-tagged children the
                // last one found wins.
                if (listRenderers[i].gameObject.tag.Equals("Body"))
                {
                    lstBody.Add(listRenderers[i].gameObject);
                }
                else if (listRenderers[i].gameObject.tag.Equals("Hair"))
                {
                    hair = listRenderers[i];
                }
                else if (listRenderers[i].gameObject.tag.Equals("Shoes"))
                {
                    lstShoes.Add(listRenderers[i].gameObject);
                }
                else if (listRenderers[i].gameObject.tag.Equals("Coat"))
                {
                    lstCoat.Add(listRenderers[i].gameObject);
                }
            }
            this.body = lstBody.ToArray();
            this.coat = lstCoat.ToArray();
            this.shoes = lstShoes.ToArray();
        }
    }
    public void changeHair(int id)
    {
        if (hair != null)
        {
            hair.sprite = getHair(id);
        }
    }

    public void changeShoes(int color)
    {
        if (shoes != null)
        {
            // Every shoe renderer gets the same sprite, looked up again for each one; an unmatched
            // color leaves them with no sprite.
            for (int i = 0; i < shoes.Length; i++)
            {
                SpriteRenderer renderImg = shoes[i].GetComponent<SpriteRenderer>();
                renderImg.sprite = getShoes(color);
            }

        }
    }
    public void changeClothes(int color)
    {
        if (coat != null)
        {
            for (int i = 0; i < coat.Length; i++)
            {
                SpriteRenderer renderImg = coat[i].GetComponent<SpriteRenderer>();
                // The new sprite reuses the current name from its eighth character on, so each
                // coat renderer must already hold a sprite whose name has at least seven
                // characters; the lookup is then coat_<color>_<that suffix>.
                string name = renderImg.sprite.name;
                renderImg.sprite = getClothes(color, name.Substring(7,name.Length-7));
            }

        }
    }
    public void changeBody(int color)
    {
        if (body != null)
        {
            for (int i = 0; i < body.Length; i++)
            {
                SpriteRenderer renderImg = body[i].GetComponent<SpriteRenderer>();
                string name = renderImg.sprite.name;
                // Same rule as for coats, with names of the form body_<color>_<suffix>.
                renderImg.sprite = getBody(color, name.Substring(7,name.Length-7));
            }

        }
    }
    /// <summary>
    /// Builds a path from the id for Util.createSprite instead of searching the avatar sprite set.
    /// </summary>
    public Sprite getHairBoss(int id)
    {
        return Util.createSprite("Models/Boss/boss_" + id);
    }
    public Sprite getHair(int id)
    {
        // Scans the whole set on each call and returns the first exact name match, or null.
        Sprite[] lstHair = Util.getAvatarPlayer();
        for (int i = 0; i < lstHair.Length; i++)
        {
            if (lstHair[i].name.Equals("hair_" + id))
            {
                return lstHair[i];
            }
        }
        return null;
    }
    public Sprite getShoes(int color)
    {
        Sprite[] lstShoes = Util.getAvatarPlayer();
        for (int i = 0; i < lstShoes.Length; i++)
        {
            if (lstShoes[i].name.Equals("shoes_" + color))
            {
                return lstShoes[i];
            }
        }
        return null;
    }
    public Sprite getClothes(int color, string id)
    {
        Sprite[] lstClothe = Util.getAvatarPlayer();
        for (int i = 0; i < lstClothe.Length; i++)
        {
            if (lstClothe[i].name.Equals("coat_" + color + "_" + id))
            {
                return lstClothe[i];
            }
        }
        return null;
    }
    public Sprite getBody(int color, string id)
    {
        Sprite[] lstBody = Util.getAvatarPlayer();
        for (int i = 0; i < lstBody.Length; i++)
        {
            if (lstBody[i].name.Equals("body_" + color + "_" + id))
            {
                return lstBody[i];
            }
        }
        return null;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
