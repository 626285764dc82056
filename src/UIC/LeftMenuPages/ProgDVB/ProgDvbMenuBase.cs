namespace UIC.LeftMenuPages.ProgDVB
{
    // Base of the main-menu builders (static Create methods); gives them the PLoc strings.
    public class ProgDvbMenuBase
    {
        public class PLoc : CPC.Loc { }
    }
}
