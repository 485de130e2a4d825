/*
 * Declares a Unity component class with no fields or methods.
 */
using UnityEngine;
using System.Xml.Serialization;

#region Namespaces

#endregion

public class Manual : MonoBehaviour
{
#region Variables

#endregion


#region Methods

#endregion
}
