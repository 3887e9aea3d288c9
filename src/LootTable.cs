/*
 * Picks an item at random with a chance proportional to its weight. Every slot needs an item from
 * AddItem before any Clear, SetWeight or Roll.
 */
using UnityEngine;

public class DropItem<T> 
{
	public T item;
	public int weight;
	public int min;
	public int max;

	public DropItem(T item)
	{
		this.item = item;
	}
}

public class LootTable<T>
{
	DropItem<T>[] items;

	public LootTable(int amount)
	{
		items = new DropItem<T>[amount];
	}


	public void AddItem(int index, T item)
	{
		items [index] = new DropItem<T>(item);
	}

	public void SetWeight(int index, int weight)
	{
		items [index].weight = weight;
	}

	public void Clear()
	{
		foreach (DropItem<T> i in items) {
			i.weight = 0;
		}
	}

	public T Roll()
	{
		// Each item owns the half-open range [min, max); weights 1, 3, 0 give [0,1), [1,4), [4,4),
		// so an item with zero weight is never picked.
		int total = 0;

		foreach (DropItem<T> i in items) {
			i.min = total;
			total = total + i.weight;
			i.max = total;
		}

		int roll = UnityEngine.Random.Range (0, total);

		foreach (DropItem<T> i in items) {
			if(roll >= i.min && roll < i.max)
			{
				return i.item;
			}
		}

		// Reached when every weight is zero.
		throw new System.Exception("no item was rolled");
	}
}
