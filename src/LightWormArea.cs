/*
 * A rectangle given by its centre and full size, which picks uniformly random points inside it.
 */
using UnityEngine;

[System.Serializable]
public class LightWormArea 
{
    public Vector2 center;
    public Vector2 size;

    public Vector2 GetRandomPoint()
    {
        // Halving a range of ±size gives ±size/2. With centre (0,0) and size (4,2), x falls in
        // −2..2 and y in −1..1.
        float posX = center.x + Random.Range(-size.x, size.x) / 2f;
        float posY = center.y + Random.Range(-size.y, size.y) / 2f;
        return new Vector2(posX, posY);
    }
}
