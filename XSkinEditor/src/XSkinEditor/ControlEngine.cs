/*
 * Builds an editable copy of a skinned form. Reflection over the original's instance fields finds
 * named components that can be rebuilt. A dynamic type derived from ExForm is emitted with fields
 * of the same names, types and attributes. The copy is then instantiated, and each field is filled
 * with a freshly constructed component carrying only the original's Name and Text plus a few
 * type-specific extras. Menu items are copied recursively through AddToolStripItemToItems, and the
 * skin object is moved across only when asked.
 */
namespace XSkinEditor
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using DaldeRix.Skins;
    using System.Reflection.Emit;
    using System.Reflection;
    using System.ComponentModel;
    using System.Threading;

    internal sealed class ControlEngine
    {
        /// <summary>
        /// Only static members exist, so the class is never instantiated.
        /// </summary>
        private ControlEngine()                
        {
        }

        public static DaldeRix.Skins.SkinForm CreateForm(DaldeRix.Skins.SkinForm originalForm, bool applySkin)
        {
            System.Type type = null;
            System.Type currentType = originalForm.GetType();
            // Maps each qualifying field of the original form to its non-empty Name; only these
            // fields are mirrored in the new type.
            Dictionary<FieldInfo, string> controls = new Dictionary<FieldInfo, string>();
            // get all the Skin components which has to be created 
            FieldInfo[] fieldInfos = currentType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (FieldInfo fi in fieldInfos)
            { 
                // check if the type isn't a form 
                Type controlType = fi.FieldType;
                object currentControl = fi.GetValue(originalForm);
                // A field qualifies only if it holds a value, is not itself a Form, derives from
                // Component, and has a public parameterless constructor, which is later used to
                // build the replacement.
                if (currentControl != null && !controlType.IsSubclassOf(typeof(Form)) && controlType.IsSubclassOf(typeof(Component)) && controlType.GetConstructor(new Type[0]) != null)
                { 
                    // check if it has a name 
                    PropertyInfo prop = controlType.GetProperty("Name");
                    if (prop != null)
                    { 
                        string val = (string)prop.GetValue(currentControl, null);
                        // A component whose Name is null or "" is left out of the copy entirely.
                        if (val != null && val != "")
                        { controls.Add(fi, val); }
                    }
                }
            }
            // Create a dynamic type for the given form 
            AppDomain myDomain = System.Threading.Thread.GetDomain();
            AssemblyName myAsmName = new AssemblyName();
            myAsmName.Name = "SkinFormTypeAssembly";
            // Each call defines a separate dynamic assembly, so repeated calls can reuse the type
            // name MainFormType without clashing.
            AssemblyBuilder myAsmBuilder = myDomain.DefineDynamicAssembly(myAsmName, AssemblyBuilderAccess.RunAndSave);
            ModuleBuilder myModBuilder = myAsmBuilder.DefineDynamicModule("SkinFormTypeModule"); 
            // No constructor is defined, so CreateType supplies a default one that calls ExForm's
            // parameterless constructor.
            TypeBuilder myTypeBuilder = myModBuilder.DefineType("MainFormType", TypeAttributes.Public, typeof(ExForm)); 
            // define all the fields 
            foreach (FieldInfo fi in controls.Keys)
            {
                // Keeping the original field attributes means a private field in the original
                // stays private in the copy.
                myTypeBuilder.DefineField(fi.Name, fi.FieldType, fi.Attributes);
            }
            type = myTypeBuilder.CreateType();
            ConstructorInfo constructor = type.GetConstructor(new Type[0]);
            // The cast requires the ExForm-derived instance to be a SkinForm.
            DaldeRix.Skins.SkinForm form = (DaldeRix.Skins.SkinForm)constructor.Invoke(new object[0]);
            form.Name = originalForm.Name; 
            foreach (FieldInfo fi in controls.Keys)
            {
                // The same binding flags as the scan are needed because the mirrored fields may be
                // non-public.
                FieldInfo aFI = type.GetField(fi.Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                object val = fi.GetValue(originalForm);
                // create a new control which is the same type in order to save the resource while saving the form     
                // all the values it have should be default, except name and text
                ConstructorInfo constructorControl = fi.FieldType.GetConstructor(new Type[0]);
                // Every other property of the new component keeps its constructor default.
                object newControl = constructorControl.Invoke(new object[0]);
                PropertyInfo propName = fi.FieldType.GetProperty("Name");
                string name = (string)propName.GetValue(val, null);
                propName.SetValue(newControl, name, null);
                PropertyInfo propText = fi.FieldType.GetProperty("Text");
                string text = (string)propText.GetValue(val, null);
                propText.SetValue(newControl, text, null);
                // The component is stored only in the field; this method does not add it to the
                // form's Controls collection.
                aFI.SetValue(form, newControl);
                // set additional properties
                if (newControl is SkinLabel && ((SkinLabel)newControl).Text == "")
                {
                    ((SkinLabel)newControl).Text = ((SkinLabel)newControl).Name;
                }
                else if (newControl is SkinTabControl)
                {
                    ((SkinTabControl)newControl).DynamicPages = false;
                }
                else if (newControl is ToolStripMenuItem)
                {
                    ToolStripMenuItem mi = (ToolStripMenuItem)newControl;
                    // CheckOnClick itself is not copied; an item that checks on click in the
                    // original is simply shown already checked.
                    if (((ToolStripMenuItem)val).CheckOnClick == true)
                        mi.Checked = true;
                }
                else if (newControl is SkinTreeView)
                {
                    // Nodes are cloned because a TreeNode can belong to only one tree, and adding
                    // the original node would fail.
                    foreach (TreeNode node in ((SkinTreeView)val).Nodes)
                    {
                        ((SkinTreeView)newControl).Nodes.Add((TreeNode)node.Clone());
                    }
                }
                else if (newControl is SkinProgressBar)
                {
                    SkinProgressBar pb = (SkinProgressBar)newControl;
                    // Shows the bar full, e.g. with Maximum 100 the Value becomes 100.
                    pb.Value = pb.Maximum;
                }
                else if (newControl is SkinMenuStrip)
                {
                    foreach (ToolStripItem tsi in ((SkinMenuStrip)val).Items)
                    {
                        AddToolStripItemToItems(tsi, ((SkinMenuStrip)newControl).Items);
                    }
                }
                else if (newControl is SkinContextMenuStrip)
                {
                    foreach (ToolStripItem tsi in ((SkinContextMenuStrip)val).Items)
                    {
                        AddToolStripItemToItems(tsi, ((SkinContextMenuStrip)newControl).Items);
                    }
                    // A context menu that ends up empty gets two placeholder items, Item1 and
                    // Item2.
                    if (((SkinContextMenuStrip)newControl).Items.Count <= 0)
                    {
                        ((SkinContextMenuStrip)newControl).Items.Add("Item1");
                        ((SkinContextMenuStrip)newControl).Items.Add("Item2");
                    }
                }
            }
            // apply skin if necessary
            if (applySkin)
            {
                // Without applySkin, no skin object is assigned to the copy here.
                SkinObject so = originalForm.GetSkinObject();
                form.SetSkinObject(so);
            }
            return form;
        }
        /// <summary>
        /// Builds a new item of the same runtime type through its public parameterless constructor.
        /// It copies Name, Text, ImageIndex and ImageKey, adds the item to the target collection,
        /// then recurses into drop-down items, so the copied menu keeps the original's nesting
        /// depth.
        /// </summary>
        private static void AddToolStripItemToItems(ToolStripItem item, ToolStripItemCollection items)
        {
            Type tsType = item.GetType();
            ConstructorInfo constructor = tsType.GetConstructor(new Type[0]);
            ToolStripItem newTSItem = (ToolStripItem)constructor.Invoke(null);
            newTSItem.Name = item.Name;
            newTSItem.Text = item.Text;
            newTSItem.ImageIndex = item.ImageIndex;
            newTSItem.ImageKey = item.ImageKey;
            items.Add(newTSItem);
            // The cast of newTSItem is valid because it was built from item's own runtime type.
            if (item is ToolStripMenuItem && ((ToolStripMenuItem)item).DropDownItems.Count > 0)
            {
                foreach (ToolStripItem si in ((ToolStripMenuItem)item).DropDownItems)
                {
                    AddToolStripItemToItems(si, ((ToolStripMenuItem)newTSItem).DropDownItems);
                }
            }
        }
    }
}
