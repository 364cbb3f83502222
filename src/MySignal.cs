/*
 * Declares a Zenject signal that carries one string argument.
 */
using UnityEngine;
using Zenject;
using com.syderex.LightMemory;

public class MySignal : Signal<string,MySignal> {}
