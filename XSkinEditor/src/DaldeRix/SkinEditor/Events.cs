/*
 * Declares the callback signatures for finishing a new skin and opening a skin application.
 */
using System;

namespace DaldeRix.SkinEditor
{
	using Design;
	public delegate void EndNewSkinHandler(FormHost[] formHostes, Exception exception);
	public delegate void EndOpenApplicationHandler(SkinAppInfo appInfo);
}
