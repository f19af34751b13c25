/*
 * Wraps one shared Random with helpers for double and int ranges and for picking a random element
 * or enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TCoreLib
{
  public static class TRandom
  {
  private static Random zufall = new Random();
  
  public static double Rand()
    {
    return (zufall.NextDouble()); 
    }

  /// <summary>
  /// Reversed bounds are swapped; the result lies in [min, max) because NextDouble is below 1.
  /// </summary>
  public static double Rand(double min, double max)
    {
    if (min == max) return (min);

    if (min > max)
      {
      double temp = max;
      max = min;
      min = temp;
      }
    
    var diff = max - min;
    return (min + diff * Rand());
    }



  public static int Rand(int max)
    {
	  return Rand(0, max);
    }


  /// <summary>
  /// Passing max+1.0 makes max reachable: Rand(1,6) draws from [1,7), and truncation gives 1 to 6.
  /// </summary>
  public static int Rand(int min, int max)
    {
    return (int)(System.Math.Truncate(Rand(min, max + 1.0)));
    }



  public static T RandEnum<T>()
  {
    return Rand<T>(TConvertClass.GetAllEnumValues<T>().Select(c => c).ToList());
  }


  /// <summary>
  /// Rand(Count-1) yields an index from 0 to Count-1 inclusive.
  /// </summary>
  public static T Rand<T>(IList<T> PossibleElements)
  {
    var possibleValues= PossibleElements.Count()-1;
    int col = Rand(possibleValues);
    return PossibleElements[col];
  }

  }

}
