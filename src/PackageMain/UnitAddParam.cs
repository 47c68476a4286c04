/*
 * Declares UnitAddParam, a class with no fields or methods.
 */
using UnityEngine;

public class UnitAddParam {

}
