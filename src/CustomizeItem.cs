/*
 * Describes one customization entry: setting its sprite name loads the Sprite from Resources under
 * that name and derives a type from the name, which the getters return.
 */
using UnityEngine;

public class CustomizeItem : MonoBehaviour {

    private string spriteName;
    private string type;
    private int index;

    private Sprite resource;

    

    public string getSpriteName()
    {
        return spriteName;
    }

    public Sprite getSprite()
    {
        return resource;
    }

    public void setSpriteName(string spr)
    {
        spriteName = spr;
        resource = Resources.Load<Sprite>(getSpriteName());
  
        // The checks run in order and each match overwrites the last, so a name containing both
        // "Harley" and "Sports" ends up "Sports"; a name with no match leaves type unchanged.
        if (spr.Contains("Harley"))
            {
                type = "Harley";
            }
        if (spr.Contains("Dirtbike"))
            {
                type = "Dirtbike";
            }
        if (spr.Contains("Sports"))
            {
                type = "Sports";
            }
        
    }

    public string getType()
    {
        return type;
    }
}
