/*
 * Loads a module configuration from XML, turns its attribute definitions and per-module rule trees
 * into Attribute, Rule and Predicate objects, and answers lookups over modules, trays and waste
 * bins. ParseFile must run first, because it sets XmlData and mEngine, which every query and
 * BuildConstraints read. BuildConstraints then keeps the present modules and binds stacked modules
 * to the modules they rest on. It recomputes left/right positions against the engine, links each
 * side module to its nearest neighbour toward the engine, and passes the result to Builder.
 * Attributes are parsed before rules because every predicate looks up its attribute by name in
 * mAttributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvera.IFace.Systemconfig;
using Ixvera.Proglibs.Dus;
using System.IO;
using System.Xml.Serialization;

namespace Ixvera.Ctlrsvc.syscapi
{
	/// <summary>
	/// Holds the parsed configuration between ParseFile, BuildConstraints and the lookup methods; a
	/// single instance carries the state shared by all of them.
	/// </summary>
	public class ConfigMain
	{
		// unavailable output tray name (e.g tray that was cut off because of limited printable area)
		public String mUnavailable = "";
		/// <summary>
		/// Set from the unsupported attribute of ModuleDefinitions in ParseFile and passed on to
		/// Builder.BuildConstraints together with mUnavailable.
		/// </summary>
		public String mUnsupported = "";
		// all module types of modules
		public List<String> mModuleTypes = new List<String>();
		/// <summary>
		/// Numeric and symbolic attributes keyed by mName; names are asserted unique across both
		/// kinds, so Find by name returns the one match.
		/// </summary>
		public List<Attribute> mAttributes = new List<Attribute>();
		public bool mLeftToRight = false;
		/// <summary>
		/// XmlData stays null until ParseFile has run, so every query below depends on that call.
		/// </summary>
		public int mNrOfConstraints;
		Module_Type mEngine;
		ModuleConfig_Type XmlData;

		/// <summary>
		/// Matching is exact and case-sensitive, so "And" or " and" go to Dus.Fatal.
		/// </summary>
		RuleOperator Strtoruleoperator(String s) {
			if (s == "and") return RuleOperator.And;
			if (s == "or") return RuleOperator.Or;
			if (s == "not") return RuleOperator.Not;
			if (s == "implies") return RuleOperator.Implies;
			Dus.Fatal("Invalid Operator, must be [and/or/not/implies]: " + s);
			// shouldn't reach, Fatal will terminate, but compiler needs it
			return RuleOperator.And;
		}

		void ParseOperator(Operator_Type op, Module_Type module, Rule parent) {
			// The container has an empty label and name and is attached to the parent before its
			// children are parsed, so nested operators form a tree mirroring the XML nesting.
			Rule operatorContainer = new Rule(Strtoruleoperator(op.type), "", "");
			parent.AddRule(operatorContainer);

			foreach (var item in op.Items)
			{
				// GetType is compared exactly, so only these three item types are handled and any
				// other item is skipped without notice.
				if (item.GetType() == typeof(Operator_Type))
				{
					Operator_Type nestedOperator = item as Operator_Type;
					ParseOperator(nestedOperator,module,operatorContainer);
				}			
				else if (item.GetType() == typeof(SymbolicPredicate_Type))
				{
					SymbolicPredicate_Type symPred = item as SymbolicPredicate_Type;
					ParseSymbolicPredicate(symPred,module,operatorContainer);
				}
				else if (item.GetType() == typeof(NumericPredicate_Type))
				{
					NumericPredicate_Type numPred = item as NumericPredicate_Type;
					ParseNumericPredicate(numPred,module,operatorContainer);
				}
			}
		}

		void ParseSymbolicPredicate(SymbolicPredicate_Type sp, Module_Type module, Rule parent) {
			// find attribute for predicate
			Attribute attr = mAttributes.Find(x => x.mName == sp.type);
			// The lookup scans both numeric and symbolic attributes, so the type assert below is
			// what rejects a numeric attribute used in a symbolic predicate.
			Dus.Assert(attr != null, "attribute does not exist: " + sp.type);
			Dus.Assert(attr.mAttrType == AttributeType.Symbolic, "predicate type should be a symbolic attribute: " + sp.type);

			Predicate p = attr.CreatePredicate();
			p.AddValues(sp.value);
			parent.AddPredicate(p);
			Dus.Trace2("added symbolic predicate " + p.ToString() + " in module: " + module.name);
		}

		void ParseNumericPredicate(NumericPredicate_Type np, Module_Type module, Rule parent) {
			// Bounds are parsed before the attribute is looked up; Int32.Parse throws
			// FormatException on non-integer text.
			var min = Int32.Parse(np.min);
			var max = Int32.Parse(np.max);

			Attribute attr = mAttributes.Find(x => x.mName == np.type);
			Dus.Assert(attr != null, "attribute does not exist: " + np.type);
			Dus.Assert(attr.mAttrType == AttributeType.Numeric, "predicate type should be a numeric attribute: " + np.type);

			Predicate p = attr.CreatePredicate();
			// The predicate's range is also added to the attribute itself, so an attribute
			// declared 0..100 and used by a predicate 10..20 ends up holding both ranges (0,100)
			// and (10,20).
			attr.AddRange(min, max);
			p.AddRange(new Tuple<int,int>(min, max));
			parent.AddPredicate(p);
			Dus.Trace2("added numeric predicate " + p.ToString() + " in module: " + module.name);
		}



		Attribute GetAttribute(String name) {
			Attribute a = mAttributes.Find(attribute => attribute.mName == name);
			Dus.Assert(a != null, "attribute does not exist: " + name);
			return a;
		}

		/// <summary>
		/// Rewrites each module's position in place. The engine becomes MODULETYPE, and
		/// LEFTOF/RIGHTOF are recomputed from order relative to the engine rather than taken from
		/// the file.
		/// </summary>
		void SetRelativePositions(List<Module_Type>modules) {
			Dus.Trace2("SetRelativePositions");
			foreach (var m in modules)
			{
				ModulePosition p;
				if (m == mEngine)
				{
					p = ModulePosition.MODULETYPE;
				}
				else
				{
					p = m.position;
					switch (m.position)
					{
						case ModulePosition.TOPOF : break;
						case ModulePosition.MODULETYPE : break;
						case ModulePosition.LEFTOF:
						case ModulePosition.RIGHTOF:
							// Example: engine order 5, module order 3. With leftToRight "true" the
							// module becomes LEFTOF, and with any other value RIGHTOF; a module of
							// order 7 gets the opposite. Equal orders match neither test and reach
							// Dus.Fatal.
							if (IsOrderLess(m, mEngine))
							{
								// Compared with the literal string "true", so "True" or "1" counts
								// as right-to-left.
								if (XmlData.ModuleTypeDefinitions.leftToRight == "true")
									p = ModulePosition.LEFTOF;
								else 
									p = ModulePosition.RIGHTOF;
							}
							else if (IsOrderLess(mEngine, m))
							{
								if (XmlData.ModuleTypeDefinitions.leftToRight == "true")
									p = ModulePosition.RIGHTOF;
								else 
									p = ModulePosition.LEFTOF;
							}
							else
							{
								Dus.Fatal("Unexpected error determining the relative position of a module");
							}
							break;
						default :
							Dus.Fatal("Unknown module position");
							break;
					}
				}
				
				m.position = p;
			}
		}

		Boolean IsOrderLess(Module_Type left, Module_Type right)
		{
			// The order strings are parsed on every comparison; a non-integer order throws
			// FormatException here.
			return Int32.Parse(left.order) < Int32.Parse(right.order);
		}

		/// <summary>
		/// Expects SetRelativePositions to have run, so that side modules carry LEFTOF/RIGHTOF and
		/// the engine carries MODULETYPE and is excluded from the side candidates.
		/// </summary>
		void SetReferenceModules(List<Module_Type> modules)
		{
			Dus.Trace2("SetReferenceModules");
			foreach (var m in modules)
			{
				if (m != mEngine)
				{
					// The search starts at the engine and narrows toward the module, so each side
					// module ends up referencing its nearest side neighbour between itself and the
					// engine.
					Module_Type referenceModule = mEngine;
					switch (m.position)
					{
						case ModulePosition.LEFTOF:
						case ModulePosition.RIGHTOF:
							foreach (var inner in modules)
							{
								if (inner.position == ModulePosition.LEFTOF || inner.position == ModulePosition.RIGHTOF)
								{
									if (IsOrderLess(m, mEngine))
									{
										// Example: engine order 5, side modules of order 3 and 1.
										// For module 1, candidate 3 lies between 1 and 5, so the
										// reference becomes 3, while module 3 finds nothing
										// between itself and 5 and keeps the engine. This builds a
										// chain 1 → 3 → engine. Because the reference tightens as
										// the loop goes, the nearest one wins whatever the list
										// order.
										if (IsOrderLess(m,inner) && IsOrderLess(inner, referenceModule))
											referenceModule = inner;
									}
									else
									{
										if (IsOrderLess(referenceModule, inner) && IsOrderLess(inner,m))
											referenceModule = inner;
									}
								}
							}				
							m.referenceModule = referenceModule;
							break;
						case ModulePosition.TOPOF:
						case ModulePosition.MODULETYPE:
							// Stacked modules are not linked here; BuildConstraints must already
							// have set their referenceModule.
							Dus.Assert(m.referenceModule != null, "No relative module (" + (m.position == ModulePosition.MODULETYPE ? "part of" : "on top of) for module ("));
							break;
						default :
							Dus.Fatal("Unknown module position");
							break;
					}
				}
			}
			// Walks each module's referenceModule chain until null, asserting that no module is
			// visited twice, which rejects cyclic references.
			foreach (var m in modules)
			{
				HashSet<Module_Type> currentModulesSet = new HashSet<Module_Type>();
				for(Module_Type currentModule = m; currentModule != null; currentModule = currentModule.referenceModule)
				{
					Dus.Assert(!currentModulesSet.Contains(currentModule), "");

					currentModulesSet.Add(currentModule);
				}
			}
		}


		// constructor
		public ConfigMain()
		{}
		public void Clear()
		{
			mUnavailable = "";
			mUnsupported = "";
			mModuleTypes.Clear();
			mAttributes.Clear();
			mLeftToRight = false;
		}
		/// <summary>
		/// Deserializes the file and builds all parsed state. Calling it again without Clear
		/// appends module types and attributes, and the duplicate-name asserts then fire for the
		/// attributes.
		/// </summary>
		public void ParseFile(String fileName)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(ModuleConfig_Type));
			using TextReader reader = new StreamReader(fileName);
			
			XmlData = (ModuleConfig_Type) serializer.Deserialize(reader);
		
			var engines = XmlData.ModuleDefinitions.Module.Where(m => m.moduletype == "ENGINE");

			// Exactly one module with moduletype "ENGINE" is required, because positions and
			// references are all computed relative to it.
			Dus.Assert(engines.Count() > 0, "No engine module found");
			Dus.Assert(engines.Count() == 1, "There are more than one engine module");

			mEngine = engines.First();

			foreach (var m in XmlData.ModuleDefinitions.Module)
			{
				if (m.onTopOf != "")
				{
					m.position = ModulePosition.TOPOF;
					m.relativeModules = m.onTopOf.Split(new Char [] {' '}, StringSplitOptions.RemoveEmptyEntries);
				}
				// Checked after onTopOf, so a module that sets both ends up MODULETYPE with its
				// relativeModules taken from partOf.
				if (m.partOf != "")
				{
					m.position = ModulePosition.MODULETYPE;
					m.relativeModules = m.partOf.Split(new Char [] {' '}, StringSplitOptions.RemoveEmptyEntries);
				}
				foreach (var tray in m.OutputTrays)
				{
					// Each output tray records its owning module's name, since trays are later
					// returned without their module.
					tray.moduleName = m.name;
				}
			}

			// generate attributes and predicates from file
			foreach (var attr in XmlData.AttributeDefinitions.Items.Where(x => x.GetType() == typeof(NumericAttribute_Type)))
			{
				// Numeric attributes are added first, then symbolic ones; the duplicate check
				// searches mAttributes, so a symbolic attribute reusing a numeric name is also
				// caught.
				Dus.Assert(mAttributes.Find(p => p.mName == (attr as NumericAttribute_Type).name) == null, "attribute already defined: " + (attr as NumericAttribute_Type).name);

				Attribute a = new Attribute( (attr as NumericAttribute_Type).name, AttributeType.Numeric);

				a.mMin = Int32.Parse( (attr as NumericAttribute_Type).min);
				a.mMax = Int32.Parse( (attr as NumericAttribute_Type).max);
				// The declared min..max becomes the attribute's first range, before any predicate
				// ranges from ParseNumericPredicate.
				a.AddRange(a.mMin, a.mMax);

				mAttributes.Add(a);
			}
			foreach (var attr in XmlData.AttributeDefinitions.Items.Where(x => x.GetType() == typeof(SymbolicAttribute_Type)))
			{
				Dus.Assert(mAttributes.Find(p => p.mName == (attr as SymbolicAttribute_Type).name) == null, "attribute already defined: " + (attr as SymbolicAttribute_Type).name);

				Attribute a = new Attribute((attr as SymbolicAttribute_Type).name, AttributeType.Symbolic);

				// create list of values from parsing space´d separated strings
				var split = System.Text.RegularExpressions.Regex.Split((attr as SymbolicAttribute_Type).value.Trim(), @"\s+");
				
				a.mValues = new List<string>();
				foreach (var s in split)
				{
					// Example: a value "A4 A3 A4" trips this assert on the second A4.
					Dus.Assert(!a.mValues.Contains(s),"Value already exists.");
					a.mValues.Add(s);
				}

				mAttributes.Add(a);
			}

			foreach (var m in XmlData.ModuleDefinitions.Module)
			{
				foreach (var rule in m.Rules)
				{
					// Each XML rule becomes an And rule owning its top-level items, so items
					// listed directly under a rule are combined with And.
					Rule r = new Rule(RuleOperator.And, rule.label, rule.name);
					Dus.Trace2("adding rule: " + rule.name + " for module:" + m.name);
					m.AddRule(r);

					foreach (var item in rule.Items)
					{
						if (item.GetType() == typeof(Operator_Type))
						{
							Operator_Type op = item as Operator_Type;
							ParseOperator(op, m, r);
						}

						if (item.GetType() == typeof(SymbolicPredicate_Type))
						{
							SymbolicPredicate_Type sp = item as SymbolicPredicate_Type;
							ParseSymbolicPredicate(sp,m,r);
						}
						if (item.GetType() == typeof(NumericPredicate_Type))
						{
							NumericPredicate_Type np = item as NumericPredicate_Type;
							ParseNumericPredicate(np,m,r);
						}
					}
				} // end rule loop

				foreach (var finish in m.FinishingActions)
				{
					// Finishing actions look up their attribute with GetAttribute, which asserts
					// it exists.
					m.AddFinishingAction(GetAttribute(finish.type), finish.value, finish.inline);
				}
			} // end module loop

			mUnavailable = XmlData.ModuleDefinitions.unavailable;
			mUnsupported = XmlData.ModuleDefinitions.unsupported;

			foreach (var mt in XmlData.ModuleTypeDefinitions.ModuleType)
			{
				mModuleTypes.Add(mt.name);
			}

			reader.Close();
		}

		/// <summary>
		/// Requires ParseFile to have run. Only modules with present set take part; stacked modules
		/// that are not present are never considered.
		/// </summary>
		public void BuildConstraints(bool buildUnsupported = true, bool buildViolations = true) {
			Dus.Trace3("BuildConstraints");

			List<Module_Type> modules = new List<Module_Type>();
			List<Module_Type> stackedModules = new List<Module_Type>();
			foreach (var m in GetAllModules()) 
			{
				if (m.present == true) 
				{
					// Stacked modules (part of or on top of another) are held back until the
					// module they rest on has been placed in the modules list.
					if ((m.position == ModulePosition.MODULETYPE) || (m.position == ModulePosition.TOPOF)) 
					{
						stackedModules.Add(m);
						continue;
					}
					modules.Add(m);
				}
			} // swap modules in order of dependency of reference-modules
			{
				bool foundNewReferenceModules = true;
				// Repeats full passes until one attaches nothing. A module can only attach once
				// its base is in modules, so a chain A on B on engine may need two passes. When A
				// is visited before B, it is first marked not present and is set present again on
				// the next pass.
				while (foundNewReferenceModules) 
				{
					foundNewReferenceModules = false;
					int stackedModuleIndex = 0;
					while (stackedModuleIndex < stackedModules.Count())
					{
					
						var relativeModules = stackedModules[stackedModuleIndex].relativeModules;
						int referenceModuleIndex = -1;	//negative value means not found
						// The relativeModules names are tried in order and the first name found
						// among already placed modules wins.
						for (int relativeModulesIndex = 0; referenceModuleIndex == -1 && relativeModulesIndex < relativeModules.Count(); relativeModulesIndex++)
						{
							referenceModuleIndex = modules.FindIndex(m => m.name == relativeModules[relativeModulesIndex]);
						} // if reference-module has not been swapped yet, then bound new reference-module
						if (referenceModuleIndex >= 0)
						{
							stackedModules[stackedModuleIndex].referenceModule = modules[referenceModuleIndex];
							stackedModules[stackedModuleIndex].present = true;
							// Appending the attached module to modules lets other stacked modules
							// rest on it in later passes.
							modules.Add(stackedModules[stackedModuleIndex]);
							stackedModules.RemoveAt(stackedModuleIndex);
							foundNewReferenceModules = true;
						} // otherwise mark the module as not present and go forward
						else
						{
							// Stacked modules still unattached when the loop ends stay not present
							// and are left out of modules passed to Builder.
							stackedModules[stackedModuleIndex].present = false;
							stackedModuleIndex++;
						}
					}
				}
				// Positions must be recomputed before SetReferenceModules, which relies on side
				// modules being LEFTOF/RIGHTOF.
				SetRelativePositions(modules);
				SetReferenceModules(modules);
		
				Builder.BuildConstraints(buildUnsupported, buildViolations,mUnavailable, mUnsupported, mModuleTypes, mAttributes, modules, mEngine);
			}
		}

		public bool HasModule(String name) {

			var modules = from m in XmlData.ModuleDefinitions.Module where m.name == name select m; 

			// Returns false both for no match and for duplicate names, so a true result guarantees
			// GetModuleByName will find exactly one.
			if (modules.Count() != 1)
				return false;

			return true;
		}

		public Module_Type GetModuleByName(string name) {
			
			var modules = from m in XmlData.ModuleDefinitions.Module where m.name == name select m; 

			Dus.Assert(modules.Count() > 0, "No such module " + name);
			Dus.Assert(modules.Count() == 1, "there are more than one modules with name " + name);

			return modules.First();
		}

		public Module_Type GetModuleByMri(string mri) {
			
			var modules = from m in XmlData.ModuleDefinitions.Module where m.mri == mri select m;

			// A single assert covers both an unknown and an ambiguous mri.
			Dus.Assert(modules.Count() == 1, "Module not known [" + mri + "]");

			return modules.First();
		}

		public Module_Type GetModuleByType(String type) {
			
			var modules = XmlData.ModuleDefinitions.Module.Where(m => m.moduletype == type);

			Dus.Assert(modules.Count() > 0, "No such module " + type);
			Dus.Assert(modules.Count() == 1, "there are more than one module with type " + type);

			return modules.First();
		}

		public Module_Type GetEngine() {
			return mEngine;
		}

		public List<Module_Type> GetAllModules() {
			// Builds a new list, but the Module_Type objects are the ones held in XmlData, so
			// changes to them affect later calls.
			return (from m in XmlData.ModuleDefinitions.Module select m).ToList();
		}

		public List<Module_Type> GetAvailableModules() {
			// Reflects the present flags as last set, including those changed by BuildConstraints.
			return XmlData.ModuleDefinitions.Module.Where(m => m.present == true).ToList();
		}

		/// <summary>
		/// Trays are collected in module order, then in each module's tray order.
		/// </summary>
		public List<OutputTray_Type> GetAllOutputTrays() {
			List<OutputTray_Type> ot = new List<OutputTray_Type>();

			foreach(var m in XmlData.ModuleDefinitions.Module) {
				foreach (var t in m.OutputTrays) {
					ot.Add(t);
				}
			}

			return ot;
		}

		public List<InputTray_Type> GetAllInputTrays() {
			List<InputTray_Type> it = new List<InputTray_Type>();

			foreach(var m in XmlData.ModuleDefinitions.Module) {
				foreach (var t in m.InputTrays) {
					it.Add(t);
				}
			}

			return it;
		}

		public List<WasteBin_Type> GetAllWasteBins() {
			List<WasteBin_Type> wastebins = new List<WasteBin_Type>();

			foreach(var m in XmlData.ModuleDefinitions.Module) {
				foreach (var t in m.WasteBins) {
					wastebins.Add(t);
				}
			}

			return wastebins;
		}

		public List<InputTray_Type> GetAvailableInputTrays() {
			List<InputTray_Type> it = new List<InputTray_Type>();

			foreach(var m in XmlData.ModuleDefinitions.Module) {
				foreach (var t in m.InputTrays) {
					// Filters on each tray's own present flag, independent of whether its module
					// is present.
					if (t.present == true)
					it.Add(t);
				}
			}

			return it;
		}

		public List<OutputTray_Type> GetAvailableOutputTrays() {
			List<OutputTray_Type> ot = new List<OutputTray_Type>();

			foreach(var m in XmlData.ModuleDefinitions.Module) {
				foreach (var t in m.OutputTrays) {
					if (t.present == true)
					ot.Add(t);
				}
			}

			return ot;
		}

		public OutputTray_Type GetOutputTray(String name) {
			var t = from a in (from module in XmlData.ModuleDefinitions.Module from tray in module.OutputTrays select new {module, tray})
						where a.tray.name == name
						select a.tray;

			Dus.Assert(t.Count() > 0, "No such output tray " + name);
			// Tray names are matched across all modules, so two modules with a tray of the same
			// name trip this assert.
			Dus.Assert(t.Count() == 1, "There are more than one output trays");

			return t.First();
		}

		public bool HasOutputTray(String name) {
			var ot = from module in XmlData.ModuleDefinitions.Module 
					from tray in module.OutputTrays 
					where tray.name == name 
					select new { module, tray };

			var t = from a in ot select a.tray;

			bool result = false;
			// Unlike HasModule, this returns true for one or more matches, so it does not
			// guarantee that GetOutputTray will pass its uniqueness assert.
			if (t.Count() > 0)
				result =  true;

			return result;
		}
		public InputTray_Type GetInputTrayByMri(string mri) {

			var it = from module in XmlData.ModuleDefinitions.Module 
					from tray in module.InputTrays 
					where tray.mri == mri 
					select new { module, tray };

			var t = from a in it select a.tray;

			// Returns the first tray with that mri in module order; First throws
			// InvalidOperationException if no tray matches.
			return t.First(); 
		}

		public WasteBin_Type GetWasteBinByMri(string mri) {
			var it = from module in XmlData.ModuleDefinitions.Module 
					from wastebin in module.WasteBins 
					where wastebin.mri == mri 
					select new { module, wastebin };

			var t = from a in it select a.wastebin;

			// Waste bins are searched across all modules by mri, and both absence and duplicates
			// are asserted.
			Dus.Assert(t.Count() > 0, "No such waste bin" + mri);
			Dus.Assert(t.Count() == 1, "There are more than one waste bin with mri " + mri);

			return t.First(); 
		}

		public WasteBin_Type GetWasteBinByName(string name) {
			
			var it = from module in XmlData.ModuleDefinitions.Module 
					from wastebin in module.WasteBins 
					where wastebin.name == name 
					select new { module, wastebin };

			var t = from a in it select a.wastebin;

			Dus.Assert(t.Count() > 0, "No such waste bin" + name);
			Dus.Assert(t.Count() == 1, "There are more than one waste bin with name " + name);

			return t.First(); 
		}

		/// <summary>
		/// Filters on each waste bin's own present flag, in module order.
		/// </summary>
		public List<WasteBin_Type> GetAvailableWasteBins() {
			List<WasteBin_Type> wastebins = new List<WasteBin_Type>();

			foreach(var m in XmlData.ModuleDefinitions.Module) {
				foreach (var t in m.WasteBins) {
					if (t.present == true)
					wastebins.Add(t);
				}
			}

			return wastebins;
		}
	}
}
