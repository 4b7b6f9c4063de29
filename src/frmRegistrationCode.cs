/// <summary>
/// The registration-code entry of the Order or Enter Code dialog. Blocks until it is done: the
/// code is asked for in frmRegCode (which centres itself on the screen, so owner is not used) and
/// registered through _g20, whose check refuses a code that fails it with a message and keeps the
/// earlier registration. registered is true only when the entered code passed the check and was
/// stored; registering does not change the edition the program runs as (_g20._g22).
/// </summary>
internal class frmRegistrationCode
{
	internal frmRegistrationCode(System.Windows.Forms.Form owner, bool newCode, out bool registered)
	{
		registered = false;
		bool codeEntered;
		string code;
		new frmRegCode(newCode, out codeEntered, out code).Dispose();
		if (!codeEntered)
		{
			return;
		}

		string registrationCode, registrationName;
		CommonUtilities.SplitQualifiedName(code, out registrationCode, out registrationName);
		_g20._g48(registrationCode, registrationName, false);
		// _g48 keeps the entered code only when it passes the check; a refused code leaves the
		// earlier one in place.
		registered = _g20._g43 == registrationCode && CommonUtilities.IsValidRegistrationKey(registrationCode);
	}
}
