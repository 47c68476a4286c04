/*
 * Declares a window type that adds nothing to CommonDialogBase.
 */
using UnityEngine;

	public class CommonWindowBase : CommonDialogBase  {
	}
