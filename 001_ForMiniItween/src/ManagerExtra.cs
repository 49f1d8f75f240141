using UnityEngine;
using DataStruct;
using Client;

/// <summary>
/// Empty class with no members.
/// </summary>
public class ManagerExtra
{
}
