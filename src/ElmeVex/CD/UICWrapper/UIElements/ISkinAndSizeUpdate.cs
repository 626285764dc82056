namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// A text-like view that sizes its own editor: takes the wanted width, returns the width used.
    /// </summary>
    interface ISkinAndSizeUpdate
    {
        int SetTextFieldWidth2(int wPixels);
    }
}
