/*
 * Declares an empty Unity component; attaching it to a GameObject adds no fields or behavior.
 */
using System;
using UnityEngine;

[Serializable]
public class Storable : MonoBehaviour
{
}
