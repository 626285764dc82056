/*
 * Builds a tree of component nodes from skin forms, with one root node per form, each made by
 * ControlEngine.CreateForm. The tree can fill a WinForms TreeNodeCollection, export or import each
 * root node to a folder, find the node for a component, and turn its roots back into a
 * SkinObjectCollection with reference paths set recursively. Nodes report parent changes through
 * the internal ReiseControlParentChanged, which forwards to the public ControlParentChanged event.
 * The constructor links the root collection back to this tree so its nodes can reach that hook.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using DaldeRix.Skins;
using System.Resources;

namespace XSkinEditor
{
	public class ControlParentChangedEventArgs : EventArgs
	{
		private ComponentTreeNode _node;
		public ComponentTreeNode Node
		{
			get { return _node; }
		}

		public ControlParentChangedEventArgs(ComponentTreeNode node)
		{
			_node = node;
		}
	}

	public class ComponentTree
	{
		private SkinForm[] _allForms = new SkinForm[] { };
		private string _originalFormName;
		private ComponentTreeNodeCollection _nodes;

		internal ComponentTree()
		{
			_nodes = new ComponentTreeNodeCollection();
			_nodes.SetParentTree(this);
		}

		public SkinForm[] AllForms
		{
			get { return _allForms; }
		}

		public ComponentTreeNodeCollection Nodes
		{
			get { return _nodes; }
		}

		protected virtual void OnControlParentChanged(ControlParentChangedEventArgs args)
		{
			// Skips raising when nothing has subscribed, so the call never hits a null delegate.
			if (ControlParentChanged != null)
				ControlParentChanged(this, args);
		}

		internal void ReiseControlParentChanged(ControlParentChangedEventArgs args)
		{
			this.OnControlParentChanged(args);
		}
		public event ControlParentChangedEventHandler ControlParentChanged;

		private static ComponentTree Create(SkinForm[] forms, bool applySkin)
		{
			ComponentTree tree = new ComponentTree();
			// The first form's name is kept so GetSkins can compare it later; an empty array
			// throws here because forms[0] is read.
			tree._originalFormName = forms[0].Name;
			tree._allForms = forms;
			SkinForm skinForm;
			foreach (SkinForm form in forms)
			{
				skinForm = ControlEngine.CreateForm(form, applySkin);
				tree.Nodes.Add(new ComponentTreeNode(skinForm));
			}
			return tree;
		}
		public static ComponentTree Create(SkinForm[] forms)
		{
			return Create(forms, true);
		}

		public static ComponentTree Create(SkinForm[] forms, SkinObjectCollection skins)
		{
			ComponentTree tree = ComponentTree.Create(forms, true);
			tree.Validate(skins);

			// When Forms are not generated with a Designer, there are no Skins ($Skin) present
			// We have to take care of that first.
			foreach (ComponentTreeNode node in tree.Nodes)
			{
				// Each root node gets the skin whose name matches its own name.
				node.SetSkin(skins.GetSkinObject(node.Name));
			}
			return tree;
		}

		public void ExportToFolder(DirectoryInfo dirInfo)
		{
			foreach (ComponentTreeNode node in Nodes)
			{
				node.ExportToFolder(dirInfo);
			}
		}

		public void ImportFromFolder(DirectoryInfo dirInfo)
		{
			foreach (ComponentTreeNode node in Nodes)
			{
				node.ImportFromFolder(dirInfo);
			}
		}

		/// <summary>
		/// Updates a TreeNodeCollection
		/// </summary>
		public void SetTreeNodes(TreeNodeCollection nodes)
		{
			// Clearing first means repeated calls replace the displayed nodes rather than
			// appending duplicates.
			nodes.Clear();
			foreach (ComponentTreeNode node in _nodes)
			{
				nodes.Add(node.GetTreeNode());
			}
		}

		public SkinObjectCollection GetSkins()
		{
			SkinObjectCollection skins = new SkinObjectCollection();
			SkinObject newSkin;
			foreach (ComponentTreeNode node in _nodes)
			{
				newSkin = SkinObject.CreateSkinObject(node.Name, node.Component.GetType(), node.Component);
				skins.Add(newSkin);
			}

			// Skins must exist for every root before this runs, because reference paths are
			// resolved by looking up node paths in the finished collection.
			ComponentTree.SetReferences(_nodes, skins);

			// If the first generated skin's name differs from the first form's name captured in
			// Create, the user is offered a break into the debugger.
			if (_originalFormName != skins[0].Name)
			{
				DialogResult result = MessageBox.Show("Debug application?", "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
				if (result == DialogResult.Yes)
					System.Diagnostics.Debugger.Break();
			}

			return skins;
		}

		public ComponentTreeNode GetNode(Component component)
		{
			if (component == null)
				return null;

			ComponentTreeNode newNode;
			// Roots are searched in order and the first match wins; the search inside each root is
			// left to the node's own GetNode.
			foreach (ComponentTreeNode node in _nodes)
			{
				newNode = node.GetNode(component);
				if (newNode != null)
					return newNode;
			}
			return null;
		}

		private static void SetReferences(ComponentTreeNodeCollection collection, SkinObjectCollection skin)
		{
			// An empty collection ends the recursion at leaf nodes.
			if (collection.Count <= 0)
				return;

			SkinObject skinObject;
			foreach (ComponentTreeNode node in collection)
			{
				if (node.ReferenceNode != null)
				{
					// Only nodes with a ReferenceNode are handled, and a path with no matching
					// skin is skipped without error.
					skinObject = skin.FindByPath(node.NodePath);
					if (skinObject != null)
					{
						skinObject.ReferenceSkinPath = node.ReferenceNodePath;
					}
				}
				ComponentTree.SetReferences(node.Nodes, skin);
			}
		}

		private void Validate(SkinObjectCollection skins)
		{
		}

		public ComponentTreeNode[] GetAllNodes()
		{
			List<ComponentTreeNode> allNodes = new List<ComponentTreeNode>();

			foreach (ComponentTreeNode node in _nodes)
			{
				ComponentTree.GetAllNodes(allNodes, node);
			}
			// Deleted nodes are collected too, both here at the root level and at each child level
			// in the helper.
			foreach (ComponentTreeNode node in _nodes.GetDeleted())
			{
				ComponentTree.GetAllNodes(allNodes, node);
			}

			return allNodes.ToArray();
		}

		private static void GetAllNodes(List<ComponentTreeNode> list, ComponentTreeNode node)
		{
			// The Contains check stops a node from being added twice if it is reached through both
			// the live and the deleted lists.
			if (!list.Contains(node))
				list.Add(node);
			foreach (ComponentTreeNode aNode in node.Nodes)
			{
				ComponentTree.GetAllNodes(list, aNode);
			}
			foreach (ComponentTreeNode aNode in node.Nodes.GetDeleted())
			{
				ComponentTree.GetAllNodes(list, aNode);
			}
		}

	}
}
