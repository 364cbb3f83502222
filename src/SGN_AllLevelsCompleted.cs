/*
 * Zenject signal type with no payload, naming the all-levels-completed event.
 */
using UnityEngine;

public class SGN_AllLevelsCompleted : Zenject.Signal<SGN_AllLevelsCompleted> {}
