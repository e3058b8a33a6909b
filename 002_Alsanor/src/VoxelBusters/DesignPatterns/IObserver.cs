/*
 * Observer contract: one callback taking a string key and an ArrayList.
 */
using System;
using System.Collections;

namespace VoxelBusters.DesignPatterns
{
  public interface IObserver
  {
    void OnPropertyChange( string _key, ArrayList _data );
  }
}
