/*
 * Holds one store entry's sprite name, cost and bought status as strings plus an index; setting
 * the sprite name also loads the sprite from Resources and derives the item type.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreItem : MonoBehaviour
{
    string spriteName;
    string cost;
    string bought;
    string type;

    int index;

    Sprite resource;


    public string getSpriteName()
    {
        return spriteName;
    }

    public Sprite getSprite()
    {
        return resource;
    }

     public string getCost()
    {
        return cost;
    }

    public int getCostInt()
    {
        // int.Parse throws if cost is null or not a plain integer.
        return int.Parse(cost);
    }
    public string getBought()
    {
        return bought;
    }

    public void setIndexInBoughtArray(int n)
    {
        index = n;
    }

    public int getIndexInBoughtArray()
    {
        return index;
    }

    public void setSpriteName(string spr)
    {
        spriteName = spr;
        resource = Resources.Load<Sprite>(getSpriteName());

        // Checks run in order and later matches overwrite earlier ones, so a name containing a
        // bike tag and "Wheel" is typed Wheels; with no match, type keeps its previous value.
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

        if (spr.Contains("Wheel"))
        {
            type = "Wheels";
        }




    }

    public string getType()
    {
        return type;
    }

    public void setCost(string c)
    {
        cost = c;
    }

    public void setBought(string b)
    {
        bought = b;
    }
}
