/*
 * Declares the partial MonoBehaviour class Translation with an explicit empty public constructor.
 */
using UnityEngine;

public partial class Translation : MonoBehaviour
{
  public Translation()
  {
  }
}
