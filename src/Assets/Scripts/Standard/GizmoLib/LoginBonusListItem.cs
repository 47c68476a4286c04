/*
 * Component holding a list of Transform references, created empty so it is never null.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginBonusListItem : MonoBehaviour
{
    public List<Transform> loginBonusAnchors = new List<Transform>();
}
