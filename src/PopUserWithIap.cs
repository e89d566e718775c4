// Login reply content: the user record with purchase data.
using System;

public class PopUserWithIap : EventArgs
{
}
