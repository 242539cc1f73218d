/*
 * Keeps the nine kittens of a basket in two rows and hands them out one at a time. Init creates
 * five bottom-row kittens and then four top-row kittens at fixed local positions. Both
 * SacrificeAKitten and DestroyKittensFromResumingGame empty the top row before touching the bottom
 * row. The basket's collider is disabled once the bottom row is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class PixelKittenBasket : MonoBehaviour
{
    public List<PixelKitten> topRowKittens = new List<PixelKitten>();
    public List<PixelKitten> bottomRowKittens = new List<PixelKitten>();

    public GameObject kittenPrefab;

    public Hero hero;

    /// <summary>
    /// Destroys kittens without any effects, always taking index 0 of the top row and then of the
    /// bottom row. Counts beyond the remaining kittens do nothing.
    /// </summary>
    public void DestroyKittensFromResumingGame(int numberToDestroy)
    {
        for (; numberToDestroy > 0; numberToDestroy--)
        {
            if (this.topRowKittens.Count > 0)
            {
                Destroy(this.topRowKittens[0].gameObject);
                this.topRowKittens.RemoveAt(0);
            } 
            else if (this.bottomRowKittens.Count > 0)
            {
                Destroy(this.bottomRowKittens[0].gameObject);
                this.bottomRowKittens.RemoveAt(0);
            }
        }
    }

    public void Init(Hero newHero)
    {
        this.hero = newHero;

        // Sorting offsets grow from 10 to 90, so kittens created later, the top row, are drawn
        // further behind.
        this.InstantiateKitten(-1.540839f, 1.183421f, 10);
        this.InstantiateKitten(-0.646143f, 1.297034f, 20);
        this.InstantiateKitten(0.1491438f, 1.140819f, 30);
        this.InstantiateKitten(0.9018258f, 1.226034f, 40);
        this.InstantiateKitten(1.455683f, 0.9988036f, 50);

        this.InstantiateKitten(-1.271948f, 1.922952f, 60);
        this.InstantiateKitten(-0.1435757f, 1.873172f, 70);
        this.InstantiateKitten(0.6529222f, 1.939553f, 80);
        this.InstantiateKitten(1.432825f, 1.823387f, 90);
    }

    public void InstantiateKitten(float x, float y, int order)
    {
        GameObject gameObj = Instantiate(this.kittenPrefab) as GameObject;
        PixelKitten pk = gameObj.GetComponent<PixelKitten>();
        pk.transform.parent = this.transform;
        pk.transform.localPosition = new Vector3(x, y, 0);
        pk.DecreaseSortingOrders(order);

        // The first five kittens created go to the bottom row and the rest go to the top row.
        if (this.bottomRowKittens.Count < 5)
        {
            this.bottomRowKittens.Add(pk);
        } else
        {
            this.topRowKittens.Add(pk);
        }

        pk.Init(this.hero);
    }

    public void SacrificeAKitten()
    {
        PixelKitten toSacrifice = null;
        if (this.topRowKittens.Count > 0)
        {
            // Picks a random index; the upper bound of the int Random.Range is exclusive.
            toSacrifice = this.topRowKittens[Random.Range(0, this.topRowKittens.Count)];
            this.topRowKittens.Remove(toSacrifice);
        }
        else if (this.bottomRowKittens.Count > 0)
        {
            toSacrifice = this.bottomRowKittens[Random.Range(0, this.bottomRowKittens.Count)];
            this.bottomRowKittens.Remove(toSacrifice);
        }

        toSacrifice.Sacrifice();

        if (this.bottomRowKittens.Count == 0)
        {
            this.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
