/*
 * Dresses a UI avatar built from tagged child Images. It caches the hair, shoe, coat and body
 * images once, then swaps each image's sprite for one looked up by name in the
 * Util.getAvatarPlayer sprite set. init must run before initSkinPlayer, because each change method
 * does nothing while its cached array is null. Body and hair come from the player's DataBaseModel
 * record, while coat and shoe colours are passed in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using weldarel;

public class AvatarPlayer : MonoBehaviour {

    public int playerID;
    public int colorCoat;
    public int colorShoes;

    private GameObject[] body;
    private GameObject[] shoes;
    private GameObject[] coat;
    private GameObject hair;
    // Use this for initialization
    void Start()
    {
        init();
        // Shoe colour is passed as 1 here whatever the colorShoes field holds.
        initSkinPlayer(playerID,colorCoat,1);
	}
    public void initSkinPlayer(int playerID, int colorCoat, int colorShoes ) {
        this.playerID = playerID;
        this.colorCoat = colorCoat;
        this.colorShoes = colorShoes;
        PlayerModel player = DataBaseModel.getInstanse().getPlayer(playerID);
        changeBody(player.skin);
        changeHair(player.head);
        changeClothes(colorCoat);
        changeShoes(colorShoes);
    }
    public void init() {
        // hair also serves as the already-scanned flag, so a rig with no child tagged Hair is
        // scanned again on every call.
        if (hair == null)
        {
            List<GameObject> shoeList = new List<GameObject>();
            List<GameObject> coatList = new List<GameObject>();
            // Only direct children are checked for the Hair, Shoes and Coat tags.
            foreach (Transform child in transform)
            {
                if (child.CompareTag("Hair"))
                {
                    hair = child.gameObject;
                }
                else if (child.CompareTag("Shoes"))
                {
                    shoeList.Add(child.gameObject);
                }
                else if (child.CompareTag("Coat"))
                {
                    coatList.Add(child.gameObject);
                }
            }
            coat = coatList.ToArray();
            shoes = shoeList.ToArray();
            // Body parts are found at any depth instead, including inactive objects and this
            // object itself.
            Image[] imgs = GetComponentsInChildren<Image>(true);
            List<GameObject> bodyList = new List<GameObject>();
            for (int i = 0; i < imgs.Length; i++)
            {
                if (imgs[i].gameObject.tag.Equals("Body"))
                {
                    bodyList.Add(imgs[i].gameObject);
                }
            }
            body = bodyList.ToArray();
        }
    }
    public void changeHair(int id)
    {
        if (hair != null)
        {
            Sprite hairSprite = getHair(id);
            hair.GetComponent<Image>().sprite = hairSprite;
            hair.GetComponent<Image>().SetNativeSize();
            // Sprite.pivot is in pixels while RectTransform.pivot is normalised, so dividing by
            // the rect size keeps the sprite's own pivot: a 100x40 sprite with pivot (50, 10)
            // gives (0.5, 0.25). If no hair sprite is found, this line throws.
            Vector2 pivot = new Vector2(hairSprite.pivot.x / hairSprite.rect.width, hairSprite.pivot.y / hairSprite.rect.height);
            hair.gameObject.GetComponent<RectTransform>().pivot = pivot;
        }
    }
    public void changeShoes(int color)
    {
        if (shoes != null)
        {
            for (int i = 0; i < shoes.Length; i++)
            {
                Image temp = shoes[i].GetComponent<Image>();
                temp.sprite = getShoes(color); 
            }
        }
    }
    public void changeClothes(int color)
    {
        if(coat != null)
        {
            for (int i = 0; i < coat.Length; i++)
            {
                Image temp = coat[i].GetComponent<Image>();
                // The current sprite name supplies the part suffix: dropping seven characters from
                // "coat_3_sleeve" leaves "sleeve", so only the colour changes. This matches the
                // prefix only while colour numbers have one digit, and a name shorter than seven
                // characters throws.
                string tempName = temp.sprite.name;
                temp.sprite = getClothes(color, tempName.Substring(7,tempName.Length - 7));
            }
        }
    }

    public void changeBody(int color)
    {
        if (body != null)
        {
            for (int i = 0; i < body.Length; i++)
            {
                Image temp = body[i].GetComponent<Image>();
                // The suffix rule is the same as in changeClothes. If no sprite matches, the image
                // is left with a null sprite and the next call fails on its name.
                string tempName = temp.sprite.name;
                temp.sprite = getBody(color, tempName.Substring(7, tempName.Length - 7));
            }
        }
    }

    public Sprite getHairBoss(int id)
    {
        return Util.createSprite("Models/Boss/boss_"+id);
    }

    public Sprite getHair(int id)
    {
        // Each lookup scans the whole array and returns the first exact name match, or null if
        // there is none.
        Sprite[] sprites = Util.getAvatarPlayer();
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name.Equals("hair_"+id))
            {
                return sprites[i];
            }
        }
        return null;
    }

    public Sprite getShoes(int color)
    {
        Sprite[] sprites = Util.getAvatarPlayer();
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name.Equals("shoes_" + color))
            {
                return sprites[i];
            }
        }
        return null;
    }
    public Sprite getClothes(int color,string id)
    {
        Sprite[] sprites = Util.getAvatarPlayer();
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name.Equals("coat_" + color +"_" + id))
            {
                return sprites[i];
            }
        }
        return null;
    }

    public Sprite getBody(int color,string id)
    {
        Sprite[] sprites = Util.getAvatarPlayer();
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name.Equals("body_" + color + "_"+id))
            {
                return sprites[i];
            }
        }
        return null;
    }
    // Update is called once per frame
    void Update () {
	
	}
}
