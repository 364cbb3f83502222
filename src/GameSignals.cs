/*
 * Declares an empty class with no fields or methods.
 */
using Zenject;
using com.syderex.LightMemory;

public class GameSignals
{
}
