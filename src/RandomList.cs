/*
 * Hands out elements in shuffled rounds, so each element comes back once per round before the pool
 * is refilled from the full list. A draw equal to the previous result moves to the next slot to
 * avoid an immediate repeat.
 */
using System;
using System.Collections.Generic;
using Extensions;
using UnityEngine;

public class RandomList<T> {
    #region Variables

    private List<T> _elemAll;
    private List<T> _elemLeft;
    private T _lastRandomGot;

    #endregion


    #region Constructors

    // We need to pass elements we work with
    public RandomList(List<T> elementsList) {
        // The caller's list is kept by reference, so Add and the removal methods change that list
        // too.
        _elemAll = elementsList;
        _elemLeft = new List<T>();
    }
    public RandomList(T[] elementsArray) {
        _elemAll = EList.ToList(elementsArray);
        _elemLeft = new List<T>();
    }


    #endregion


    #region Methods

    public T Get() {
        if (_elemLeft.Count == 0) {
            // We have finished random loop. We need to refill it again

            // We copy all elements to left elements
            _elemLeft.AddRange(_elemAll);

            // We shuffle them
            _elemLeft.Shuffle();

            // We check if there is no elements in new _elemLeft. This would mean we don't have any elements and we shouldn't do any more loops with the random
            if (_elemLeft.Count == 0) {
                // We wouldn't be able to return anything, because there's no elements left
                return default(T);
            }
        }

        // With three left and index 2 equal to the last result, the pick wraps to 0. With one left
        // it wraps onto itself, so a repeat cannot be avoided.
        int indexToGet = UnityEngine.Random.Range(0, _elemLeft.Count);
        // We go to Next element if last random element is equal to one we've got
        if (_elemLeft[indexToGet].Equals(_lastRandomGot)) {
            ++indexToGet;
            indexToGet %= _elemLeft.Count;
        }
        _lastRandomGot = _elemLeft[indexToGet];
        _elemLeft.RemoveAt(indexToGet);

        return _lastRandomGot;
    }
    public void Add(T element) {
        _elemAll.Add(element);
        // Adding to both lists makes the new element available in the current round as well.
        _elemLeft.Add(element);
    }
    public bool RemoveFromAll(T element) {
        int elementToDeleteIndex = -1;

        elementToDeleteIndex = _elemAll.FindIndex(arg => EqualityComparer<T>.Default.Equals(arg, element));

        if (elementToDeleteIndex != -1) {
            _elemAll.RemoveAt(elementToDeleteIndex);
            return true;
        }
        else {
            return false;
        }
    }
    public bool RemoveLeft(T element) {
        return _elemLeft.Remove(element);
    }
    /// <summary>
    /// Only the first equal element is removed from each list, and the result reports the full list
    /// alone.
    /// </summary>
    public bool Remove(T element) {
        RemoveLeft(element);
        return RemoveFromAll(element);
    }
    public int Count() {
        return _elemAll.Count;
    }
    public int CountLeft() {
        return _elemLeft.Count;
    }


    #endregion
}
