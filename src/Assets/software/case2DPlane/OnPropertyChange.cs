/*
 * Declares a UnityEvent that carries the Transform whose properties changed.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnPropertyChange : UnityEvent<Transform> {

}
