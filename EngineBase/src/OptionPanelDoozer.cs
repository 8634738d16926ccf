/*
 * An ICSharpCode.Core doozer that turns an add-in codon into an option panel descriptor, using the
 * codon id and its parsed label. A codon with child panels becomes a group of those children; a
 * leaf codon may name a panel class to create.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.Core;

namespace EngineBase
{
	public class OptionPanelDoozer : IDoozer
	{
		public bool HandleConditions {
			get {
				return false;
			}
		}
		public object BuildItem (BuildItemArgs args)
		{
			string name = args.Codon["label"];
			string id = args.Codon.Id;
			
			List<IOptionPanelDescriptor> childOptionPanels = args.BuildSubItems<IOptionPanelDescriptor>();
			if (childOptionPanels.Count == 0) {
				// A leaf without a "class" property gets a descriptor with only its id and label.
				if (args.Codon.Properties.Contains("class"))
					return new DefaultOptionPanelDescriptor(id, StringParser.Parse(name), args.AddIn, args.Parameter, args.Codon["class"]);
				else {
					return new DefaultOptionPanelDescriptor(id, StringParser.Parse(name));
				}
			}
			return new DefaultOptionPanelDescriptor(id, StringParser.Parse(name), childOptionPanels);
		}
	}
}
