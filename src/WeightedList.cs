/*
 * Generic list in which each element has a weight, and Draw picks an element with probability
 * proportional to its weight. Weights are kept as running totals, so Draw can find the element by
 * binary search. RemoveAt subtracts the removed weight from every later total to keep them
 * consistent.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeightedList<T>
{
    /// <summary>
    /// Weights are cumulative: weights 2, 3 and 1 are stored as 2, 5 and 6, with sum 6.
    /// </summary>
    private List<float> weights;
    private List<T> elements;
    private float sum;

    public WeightedList()
    {
        this.weights = new List<float>();
        this.elements = new List<T>();
    }

	public List<float> GetWeights()
	{
		// These lists are returned directly, not copied, so changing them bypasses the bookkeeping
		// of sum and totals.
		return this.weights;
	}

	public List<T> GetElements()
	{
		return this.elements;
	}

    public int Count
    {
        get
        {
            return this.elements.Count;
        }
    }

    public WeightedList<T> Add(float weight, T val)
    {
        this.weights.Add(this.sum + weight);
        this.elements.Add(val);
        this.sum += weight;
        return this;
    }

    public void Remove(T obj)
    {
        // An object that is not in the list gives index -1, which RemoveAt ignores.
        int index = this.elements.IndexOf(obj);
        this.RemoveAt(index);
    }

    public void RemoveAt(int index)
    {
        if (index >= 0 && index < this.elements.Count)
        {
            float weightDiff = 0f;
            if (index >= 1)
            {
                // An element's own weight is its total minus the previous total: removing the
                // middle of 2, 5, 6 subtracts 3, leaving 2, 3 and a sum of 3.
                weightDiff = this.weights[index] - this.weights[index-1];
            }
            else
            {
                weightDiff = this.weights[0];
            }
            this.elements.RemoveAt(index);
            this.weights.RemoveAt(index);
            for (int i = this.weights.Count - 1; i >= index; i--)
            {
                this.weights[i] -= weightDiff;
            }
            this.sum -= weightDiff;
        }
    }

    public T Draw()
    {
        int index = 0;
        if (this.elements.Count > 0)
        {
            float value = Random.Range(0f, this.sum);
            // On a miss, BinarySearch returns the complement of the first larger total: with
            // totals 2 and 5, a value of 3.7 gives ~1, which is index 1.
            index = this.weights.BinarySearch(value);
            if (index < 0)
            {
                index = ~index;
            }
            // Keeps the index in range if the value lands past the last total.
            if (index >= this.elements.Count)
            {
                index = this.elements.Count - 1;
            }
            return this.elements[index];
        }

        // An empty list returns default(T), which is null for reference types.
        return default(T);
    }
}
