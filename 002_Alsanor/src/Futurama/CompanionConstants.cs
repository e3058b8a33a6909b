/*
 * Enums for companions: the input that triggers one (tap or swap), its states, and its type ids,
 * where Empty is zero and so the default.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
  public enum CompanionInputType {
    Tap,
    Swap
  }

  public enum CompanionState
  {
    None,
    Charging,
    Ready,
    Activated,
    Running,
    Celebrating,
    Lose,
  }

  public enum CompanionTypeId
  {
    Empty,
    ColorChanger,
    ColorCollect,
    InstaBomb,
    Magneto,
    ColumnBurster,
    StarDroid,
    BombClassic,
    RowBurster,
    Snake,
    InkNeighbors,
    ColorBucket,
    Nibblonian,
    Shotgun,
  }
}
