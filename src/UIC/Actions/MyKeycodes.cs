using System;
using System.Collections.Generic;
using System.Text;
using CPC.Engines;
using UIC.Actions.Items;

namespace UIC.Actions
{
  public class MyKeycodes
  {
    /// <summary>
    /// Sorted list of keys the user has bound to their own actions; BinarySearch on it is only
    /// correct because UpdateBindedList sorts after every refill.
    /// </summary>
    static System.Collections.Generic.List<MyKeycode> _BindedKeys = new System.Collections.Generic.List<MyKeycode>();


    /// <summary>
    /// Menu always counts; the gamepad and TV menu keys count only while the user has not bound
    /// them to something else.
    /// </summary>
    public static bool IsMenuKey(MyKeycode key)
    {
      if (key == MyKeycode.Menu)
        return true;
      if (key == MyKeycode.TvContentsMenu  || key == MyKeycode.TvMediaContextMenu || key == MyKeycode.ButtonY)
      {
        // A negative BinarySearch result means the key is absent from the bound list, so its
        // default meaning applies.
        if(_BindedKeys.BinarySearch(key) < 0)
          return true;
      }
      return false;
    }
    /// <summary>
    /// Back and Escape always count; Select, B and XButton2 fall back to Back only when unbound.
    /// </summary>
    public static bool IsBackKey(MyKeycode key)
    {
      if (key == MyKeycode.Back || key == MyKeycode.Escape)
        return true;
      if (key == MyKeycode.ButtonSelect || key == MyKeycode.ButtonB || key == MyKeycode.XButton2)
      {
        if (_BindedKeys.BinarySearch(key) < 0)
          return true;
      }
      return false;
    }
    /// <summary>
    /// Enter and DpadCenter always count; ThumbR and A act as OK only when unbound.
    /// </summary>
    public static bool IsOKKey(MyKeycode key)
    {
      if (key == MyKeycode.Enter || key == MyKeycode.DpadCenter)
        return true;
      if (key == MyKeycode.ButtonThumbr || key == MyKeycode.ButtonA)
      {
        if (_BindedKeys.BinarySearch(key) < 0)
          return true;
      }
      return false;
    }
    /// <summary>
    /// for textEditor on android devices. for this keys we can do back to menu, not as ENTER
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool IsBackFromTextEditor(MyKeycode key)
    {
      // Any OK or back key, vertical arrow or page key leaves the editor, so Enter does not insert
      // text there.
      return IsOKKey(key) || IsBackKey(key) || key == MyKeycode.DpadUp || key == MyKeycode.DpadDown || key == MyKeycode.PageUp || key == MyKeycode.PageDown;
    }

    public static bool IsArrowKey2(MyKeycode key)
    {
      return key == MyKeycode.DpadLeft || key == MyKeycode.DpadUp || key == MyKeycode.DpadRight || key == MyKeycode.DpadDown;
    }

    /// <summary>
    /// also use for handle resize
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool IsArrowKeyAndPage(MyKeycode key)
    {
      return key == MyKeycode.DpadLeft || key == MyKeycode.DpadUp || key == MyKeycode.DpadRight || key == MyKeycode.DpadDown || key == MyKeycode.PageDown || key == MyKeycode.PageUp ;
    }

    /// <summary>
    /// Normalises a raw key to its standard meaning: configured page keys, thumbstick directions
    /// and unbound gamepad or TV buttons collapse to Dpad, Enter, Menu or Back; anything else is
    /// returned unchanged.
    /// </summary>
    public static MyKeycode Update2(MyKeycode key)
    {
      // Unknown is skipped so it cannot match a page key whose OS or user code is also Unknown.
      if (key != MyKeycode.Unknown)
      {
        // The page key checks come before the switch, so a user page binding wins over the gamepad
        // mappings below.
        if (key == Items.PageDown.StaticKeyOS || key == Items.PageDown.StaticKeyUser)
          return MyKeycode.PageDown;
        if (key == Items.PageUp.StaticKeyOS || key == Items.PageUp.StaticKeyUser)
          return MyKeycode.PageUp;
      }
      switch (key)
      {
        case MyKeycode.GamepadLeftThumbstickDown: return MyKeycode.DpadDown; 
        
        case MyKeycode.GamepadLeftThumbstickUp: return MyKeycode.DpadUp;
        
        case MyKeycode.GamepadLeftThumbstickLeft: return MyKeycode.DpadLeft; 
        
        case MyKeycode.GamepadLeftThumbstickRight: return MyKeycode.DpadRight; 
        
        case MyKeycode.ButtonY:
        case MyKeycode.TvContentsMenu:
        case MyKeycode.TvMediaContextMenu:
          if (_BindedKeys.BinarySearch(key) < 0) 
            return MyKeycode.Menu;
          break;

        case MyKeycode.DpadCenter: return MyKeycode.Enter; 
        
        case MyKeycode.ButtonA:
        case MyKeycode.ButtonThumbr:
          if (_BindedKeys.BinarySearch(key) < 0) 
            return MyKeycode.Enter;
          break;
  
        case MyKeycode.XButton2:
          // XButton2 becomes Back only on Windows platforms; elsewhere it falls through and is
          // returned unchanged.
          if (CPC.Customization.GlobalCPC.IsAnyWindowsCpcPlatform)
          {
            if (_BindedKeys.BinarySearch(key) < 0)
              return MyKeycode.Back;
            else
              return key;
          }
          break;
          
        case MyKeycode.Back:
        case MyKeycode.Escape:
          return MyKeycode.Back;
        
        case MyKeycode.ButtonB:
        case MyKeycode.ButtonSelect:
          if (_BindedKeys.BinarySearch(key) < 0)
          {
            return MyKeycode.Back;
          }
          break;

        default:
          return key;
      }
      return key;
    }

    /// <summary>
    /// must be called on load
    /// </summary>
    /// <param name="codes"></param>
    public static void UpdateBindedList(List<MyKeycode> codes)
    {
      _BindedKeys.Clear();
      _BindedKeys.AddRange(codes);
      // Sorting is required, since every lookup uses BinarySearch.
      _BindedKeys.Sort();
    }

    /// <summary>
    /// Digits and letters only, for example Num7 gives "7" and C gives "C"; every other key gives
    /// an empty string. This relies on Num0 to Num9 and A to Z being consecutive in the enum.
    /// </summary>
    public static string KeyCode2Char(MyKeycode key)
    {
      string ret = "";
      if (key >= MyKeycode.Num0 && key <= MyKeycode.Num9)
      {
        return ret + ((int) key - (int) MyKeycode.Num0).ToString();
      }
      else if (key >= MyKeycode.A && key <= MyKeycode.Z)
      {
        return ret + ((char) ('A' + (int) key - (int) MyKeycode.A)).ToString();
      }
      else
        return "";
    }

    /// <summary>
    /// Display name of a key without modifiers; mouse buttons use localized strings, and other keys
    /// use the enum name with a leading "Media" or "Dpad" removed.
    /// </summary>
    private static string MyKeycode2String(MyKeycode key)
    {
      switch (key)
      {
        case MyKeycode.Unknown: 
          return "";
        // arrows
        case MyKeycode.DpadLeft: 
          return "Left"; 
        case MyKeycode.DpadRight: 
          return "Right";
        case MyKeycode.DpadUp: 
          return "Up";
        case MyKeycode.DpadDown: 
          return "Down";

        case MyKeycode.MoveEnd:
          return "End";
        case MyKeycode.MoveHome:
          return "Home";
        
        case MyKeycode.NumpadAdd: 
          return "Num+"; 
        case MyKeycode.NumpadSubtract: 
          return "Num-";

        case MyKeycode.VolumeMute: 
          return "Mute"; 
        case MyKeycode.VolumeDown: 
          return "Vol-"; 
        case MyKeycode.VolumeUp: 
          return "Vol+";
        
        case MyKeycode.MiddleButton:
          return CPC.Loc.g.GetString("MiddleButtonClick");
        case MyKeycode.MouseMiddleDbl:
          return CPC.Loc.g.GetString("MiddleButtonDoubleClick");
        case MyKeycode.LeftDblClickButton:
          return CPC.Loc.g.GetString("LeftButtonDoubleClick");
        case MyKeycode.XButton1:
          return CPC.Loc.g.GetString("XButton1click");
        case MyKeycode.XButton2:
          return CPC.Loc.g.GetString("XButton2click");
        case MyKeycode.MouseXButton1Dbl:
          return CPC.Loc.g.GetString("XButton1DoubleClick");
        case MyKeycode.MouseXButton2Dbl:
          return CPC.Loc.g.GetString("XButton2DoubleClick");
        case MyKeycode.MouseWheelUp:
          return CPC.Loc.g.GetString("MouseWheelUp"); 
        case MyKeycode.MouseWheelDown:
          return CPC.Loc.g.GetString("MouseWheelDown");
      }
      string s = key.ToString();
      // The length checks keep a name that is exactly "Media" or "Dpad" from turning into an empty
      // string.
      if (s.Length > 5 && s.Substring(0, 5) == "Media")
        s = s.Substring(5);
      else if (s.Length > 4 && s.Substring(0, 4) == "Dpad")
        s = s.Substring(4);
      return s;
    }
    /// <summary>
    /// Modifier flags are written first in a fixed order, Alt, Ctrl, Win, Shift, and each is
    /// cleared so only the base key is left to name, for example Alt plus Ctrl plus Left gives
    /// "Alt+Ctrl+Left".
    /// </summary>
    public static string KeyCode2String(MyKeycode key)
    {
      string ret = "";
      if ((key & MyKeycode.ALT) == MyKeycode.ALT)
      {
        ret += "Alt+";
        key &= ~MyKeycode.ALT;
      }
      if ((key & MyKeycode.CONTROL) == MyKeycode.CONTROL)
      {
        ret += "Ctrl+";
        key &= ~MyKeycode.CONTROL;
      }
      if ((key & MyKeycode.WINDOWS) == MyKeycode.WINDOWS)
      {
        ret += "Win+";
        key &= ~MyKeycode.WINDOWS;
      }
      if ((key & MyKeycode.SHIFT) == MyKeycode.SHIFT)
      {
        ret += "Shift+";
        key &= ~MyKeycode.SHIFT;
      }
      return ret + MyKeycode2String(key);
    }
  }
}
