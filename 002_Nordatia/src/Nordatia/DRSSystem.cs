/*
 * Defines six day slots, an hours-or-minutes display state, and a message struct that bundles the
 * state, the time remaining, a status flag and a day number.
 */
using System;
using Nordatia;
using UnityEngine;
using TMPro;
using DG.Tweening;

namespace Nordatia
{
 public enum Days
 {
  Day_1,
  Day_2,
  Day_3,
  Day_4,
  Day_5,
  Day_6,
 }

 public enum DRS_State
 {
  Hours,
  Minutes
 }
 public struct DRS_Messanger
 {
  public DRS_State state;
  public TimeSpan timeRemain;
  public bool status;
  /// <summary>
  /// Day_number is a plain int, while the Days ordinals run from 0 to 5 with Day_1 at 0, so any
  /// conversion between them must account for that offset.
  /// </summary>
  public int Day_number;
 }
}
