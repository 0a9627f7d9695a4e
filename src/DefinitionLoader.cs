/*
 * loadDefinitions clears every registry, reads each registry's files in a fixed order, then
 * resolves id references and runs the steps that need all definitions. Parsing recurses through
 * createObject, which builds an object with construct and then fills it: setMember handles
 * attributes, and applyChild with callMethod handles child elements. References to def types are
 * not assigned while parsing. They queue as PendingLink entries and resolveLinks applies them
 * after the last file. The static lookups, pending links, current file name and count are shared
 * by all these methods and reset at the start of each load.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fills the definition registries from Resources/Data/&lt;name&gt; for every name in their
/// resourceFiles. A file is XML: a root element, then one element per definition, of the type the
/// registry's add call takes. A def whose class overrides DataDef.loadFromXML reads its own element;
/// any other is filled by name:
/// - an attribute sets the public field or property of that name (string, numbers, bool, enum by
///   name, Vector2/Vector3 and string or number lists as "a,b,c"), else calls set&lt;Name&gt;(value)
///   or add&lt;Name&gt;(value); a field or setter of a def type takes the def's id and is linked once
///   every file is loaded;
/// - a child element calls add&lt;Name&gt; or set&lt;Name&gt;: parameters come from the child's
///   attributes by name, a class-typed parameter is built from the child itself, and a leftover
///   string parameter takes the child's text (e.g. &lt;text lang="de"&gt;Hallo&lt;/text&gt; calls
///   setText(language, txt); without lang, setText(txt) stores English);
/// - otherwise a child element named like a field builds that object (one list item per child
///   for a list of a class type), or sets a plain field from its text.
/// Constructors are chosen by their parameter names against the attributes; a parameter of the
/// enclosing object's type gets that object (TalentLevel(TalentDef)).
/// </summary>
public class DefinitionLoader
{
	/// <summary>
	/// Used only in the not-found message; the file itself is read through
	/// FileMgr.getResourceDataString by its bare name.
	/// </summary>
	public static string RESOURCE_BASE = "Data/";

	/// <summary>
	/// A deferred assignment. It holds the def type and id to look up, the action that stores the
	/// found def, and the file it came from for the error message.
	/// </summary>
	protected class PendingLink
	{
		public Type type;
		public string id;
		public Action<object> apply;
		public string where;
	}

	/// <summary>
	/// Def type to its registry getter. A type present here is what isLinkable accepts as referable
	/// by id.
	/// </summary>
	protected static Dictionary<Type, Func<string, object>> dictLookup = new Dictionary<Type, Func<string, object>>();
	protected static List<PendingLink> listLinks = new List<PendingLink>();
	protected static string currentFile;
	/// <summary>
	/// Counts only top-level definitions handed to a registry, not the nested objects built inside
	/// them.
	/// </summary>
	protected static int countLoaded;

	public static void loadDefinitions()
	{
		// Reset first, so lookups or links left by an earlier load are not carried over.
		dictLookup.Clear();
		listLinks.Clear();
		countLoaded = 0;

		ItemDefMgr.clearDefs();
		LootDefMgr.clearDefs();
		NpcDefMgr.clearDefs();
		QuestDefMgr.clearDefs();
		DialogDefMgr.clearDefs();
		RecipeDefMgr.clearDefs();
		ClassDefMgr.clearDefs();
		TalentDefMgr.clearDefs();
		ActorModelDefMgr.clearDefs();
		LocationDefMgr.clearDefs();
		JournalEntryDefMgr.clearDefs();
		GameFlagDefMgr.clearDefs();
		GameTextMgr.clearDefs();
		ParticleSystemDefMgr.clearDefs();

		// A def-typed member is only recognized as a link if its type's lookup is already
		// registered. That means its type must be loaded in this list at or before the file being
		// read. The targets themselves need not exist yet, since links resolve after every file.
		loadDefs<ItemDef>(ItemDefMgr.resourceFiles, ItemDefMgr.addItemDef, ItemDefMgr.getItemDef);
		loadDefs<LootDef>(LootDefMgr.resourceFiles, LootDefMgr.addLootDef, null);
		loadDefs<NpcDef>(NpcDefMgr.resourceFiles, NpcDefMgr.addNpcDef, NpcDefMgr.getNpcDef);
		loadDefs<QuestDef>(QuestDefMgr.resourceFiles, QuestDefMgr.addQuestDef, QuestDefMgr.getQuestDef);
		loadDefs<DialogDef>(DialogDefMgr.resourceFiles, DialogDefMgr.addDialogDef, DialogDefMgr.getDialogDef);
		loadDefs<RecipeDef>(RecipeDefMgr.resourceFiles, RecipeDefMgr.addRecipeDef, RecipeDefMgr.getRecipeDef);
		loadDefs<CharClassDef>(ClassDefMgr.resourceFiles, ClassDefMgr.addClassDef, ClassDefMgr.getCharClassDef);
		loadDefs<TalentDef>(TalentDefMgr.resourceFiles, TalentDefMgr.addTalentDef, TalentDefMgr.getTalentDef);
		loadDefs<ActorModelDef>(ActorModelDefMgr.resourceFiles, ActorModelDefMgr.addActorModelDef, ActorModelDefMgr.getActorModelDef);
		loadDefs<LocationDef>(LocationDefMgr.resourceFiles, LocationDefMgr.addLocationDef, LocationDefMgr.getLocationDef);
		loadDefs<JournalEntryDef>(JournalEntryDefMgr.resourceFiles, JournalEntryDefMgr.addJournalEntryDef, JournalEntryDefMgr.getJournalEntryDef);
		loadDefs<GameFlagDef>(GameFlagDefMgr.resourceFiles, GameFlagDefMgr.addGameFlagDef, GameFlagDefMgr.getGameFlagDef);
		loadDefs<GameTextDef>(GameTextMgr.resourceFiles, GameTextMgr.addGameTextDef, GameTextMgr.getGameTextDef);
		loadDefs<ParticleSystemDef>(ParticleSystemDefMgr.resourceFiles, ParticleSystemDefMgr.addParticleSystemDef, null);

		resolveLinks();
		Debug.Log("Definitions loaded: " + countLoaded);

		// steps that need every definition in place
		DialogDefMgr.addDialogOptionLinks();
		TalentDefMgr.connectTalentElements();
		LootDefMgr.createCustomLootDefs();
		if (!LootDefMgr.verifyLootItems())
		{
			Debug.LogError("Loot definitions name an unknown item");
		}
		NpcDefMgr.markAutoQuests();
	}

	protected static void loadDefs<T>(string[] resourceFiles, Action<T> addDef, Func<string, T> getDef) where T : class
	{
		// A null getDef keeps the type out of dictLookup, so its defs load but cannot be named by
		// id from other defs.
		if (getDef != null)
		{
			dictLookup[typeof(T)] = delegate(string id) { return getDef(id); };
		}

		foreach (string name in resourceFiles)
		{
			loadFile<T>(name, addDef);
		}
	}

	protected static void loadFile<T>(string name, Action<T> addDef) where T : class
	{
		currentFile = name;

		FileMgr fileMgr = FileMgr.instance;
		// A temporary FileMgr is made when none exists, so loading does not depend on an instance
		// being set up.
		if (fileMgr == null)
		{
			fileMgr = new FileMgr();
		}
		string text = fileMgr.getResourceDataString(name);
		if (text == null)
		{
			Debug.LogError("Definition file not found: " + RESOURCE_BASE + name);
			return;
		}

		XmlDocument doc = new XmlDocument();
		try
		{
			doc.LoadXml(text);
		}
		catch (XmlException e)
		{
			Debug.LogError("Definition file " + name + " is not valid XML: " + e.Message);
			return;
		}

		// Only element children of the root become definitions; comments, whitespace and text
		// nodes are skipped.
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			XmlElement elem = node as XmlElement;
			if (elem == null)
			{
				continue;
			}

			// A failing definition is logged and skipped, so the rest of the file still loads.
			// Reflection wraps exceptions thrown by invoked constructors and methods in
			// TargetInvocationException, hence the unwrapping.
			try
			{
				// Top-level definitions have no enclosing object and no attributes consumed by a
				// caller.
				T def = createObject(typeof(T), elem, null, null) as T;
				if (def != null)
				{
					addDef(def);
					countLoaded++;
				}
			}
			catch (Exception e)
			{
				Exception inner = (e is TargetInvocationException && e.InnerException != null) ? e.InnerException : e;
				Debug.LogError("Definition " + describe(elem) + " in " + name + " not loaded: " + inner.Message);
			}
		}
	}

	//------------------------------------------------------------------------------------------
	// objects

	protected static object createObject(Type type, XmlElement elem, object parent, HashSet<string> consumed)
	{
		// Case-insensitive names of attributes already bound as constructor or method arguments,
		// so fill does not report them as unknown.
		HashSet<string> used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		if (consumed != null)
		{
			used.UnionWith(consumed);
		}

		object obj = construct(type, elem, parent, used);

		// A def with its own loadFromXML reads a reader over its element's XML, and fill is
		// skipped. Its attributes and children are not applied by name, but constructor arguments
		// still are.
		if (obj is DataDef && overridesLoadFromXML(type))
		{
			XmlTextReader reader = new XmlTextReader(new StringReader(elem.OuterXml));
			reader.MoveToContent();
			((DataDef)obj).loadFromXML(reader);
			reader.Close();
		}
		else
		{
			fill(obj, elem, used);
		}
		return obj;
	}

	protected static bool overridesLoadFromXML(Type type)
	{
		// The most derived public loadFromXML(XmlTextReader); if its declaring type is DataDef
		// itself, nothing overrides it.
		MethodInfo m = type.GetMethod("loadFromXML", new Type[] { typeof(XmlTextReader) });
		return m != null && m.DeclaringType != typeof(DataDef);
	}

	/// <summary>
	/// Picks the constructor whose parameters are all found among the attributes (or are the
	/// enclosing object), the one binding most; failing that, the one binding most, with defaults
	/// for the rest.
	/// </summary>
	protected static object construct(Type type, XmlElement elem, object parent, HashSet<string> used)
	{
		ConstructorInfo best = null;
		object[] bestArgs = null;
		int bestBound = -1;
		bool bestComplete = false;

		foreach (ConstructorInfo ctor in type.GetConstructors())
		{
			ParameterInfo[] pars = ctor.GetParameters();
			object[] args = new object[pars.Length];
			int bound = 0;
			for (int i = 0; i < pars.Length; i++)
			{
				Type pt = pars[i].ParameterType;
				XmlAttribute att = findAttribute(elem, pars[i].Name);
				// Attributes bind only simple types. A def-typed parameter is never linked here;
				// it gets the parent or a default.
				if (att != null && isSimple(pt))
				{
					args[i] = convert(att.Value, pt);
					bound++;
				}
				else if (parent != null && pt.IsAssignableFrom(parent.GetType()))
				{
					args[i] = parent;
					bound++;
				}
				else
				{
					// Unbound parameters get their type's default (0, false, null), so an
					// incomplete constructor can still be invoked.
					args[i] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				}
			}

			bool complete = (bound == pars.Length);
			// Ranking goes complete over incomplete, then more bound parameters, then fewer
			// parameters. Example with attributes id and name: a (string id, string name)
			// constructor is complete with 2 bound and beats a parameterless one (complete, 0). It
			// also beats (string id, int level), which is incomplete.
			if (best == null
				|| (complete && !bestComplete)
				|| (complete == bestComplete && bound > bestBound)
				|| (complete == bestComplete && bound == bestBound && pars.Length < bestArgs.Length))
			{
				best = ctor;
				bestArgs = args;
				bestBound = bound;
				bestComplete = complete;
			}
		}

		if (best == null)
		{
			throw new Exception("no public constructor for " + type.Name);
		}

		// Every parameter name of the chosen constructor is marked used, bound or not, so matching
		// attributes are never warned about.
		foreach (ParameterInfo p in best.GetParameters())
		{
			used.Add(p.Name);
		}
		return best.Invoke(bestArgs);
	}

	protected static void fill(object obj, XmlElement elem, HashSet<string> used)
	{
		foreach (XmlAttribute att in elem.Attributes)
		{
			// Attributes already passed to the constructor are tried again here, so one that also
			// names a writable member or setter is applied twice. The warning covers only
			// attributes matched by neither.
			if (!setMember(obj, att.Name, att.Value) && !used.Contains(att.Name))
			{
				Debug.LogWarning(currentFile + ": " + describe(elem) + ": unknown attribute " + att.Name);
			}
		}

		foreach (XmlNode node in elem.ChildNodes)
		{
			XmlElement child = node as XmlElement;
			if (child != null && !applyChild(obj, child))
			{
				Debug.LogWarning(currentFile + ": " + describe(elem) + ": unknown element " + child.Name);
			}
		}
	}

	//------------------------------------------------------------------------------------------
	// attributes

	protected static bool setMember(object obj, string name, string value)
	{
		Type type = obj.GetType();

		// Fields come before properties. A simple member is converted and set now; a def-typed one
		// queues a link whose delegate captures obj and member.
		MemberInfo member = findMember(type, name);
		if (member != null)
		{
			Type mt = getMemberType(member);
			if (isSimple(mt))
			{
				setMemberValue(obj, member, convert(value, mt));
				return true;
			}
			else if (isLinkable(mt))
			{
				addLink(mt, value, delegate(object target) { setMemberValue(obj, member, target); });
				return true;
			}
		}

		// Only single-parameter set<Name> then add<Name> overloads are tried. The first simple or
		// linkable one found in reflection order wins.
		foreach (string prefix in new string[] { "set", "add" })
		{
			foreach (MethodInfo m in findMethods(type, prefix + name))
			{
				ParameterInfo[] pars = m.GetParameters();
				if (pars.Length != 1)
				{
					continue;
				}
				Type pt = pars[0].ParameterType;
				if (isSimple(pt))
				{
					m.Invoke(obj, new object[] { convert(value, pt) });
					return true;
				}
				else if (isLinkable(pt))
				{
					MethodInfo method = m;
					addLink(pt, value, delegate(object target) { method.Invoke(obj, new object[] { target }); });
					return true;
				}
			}
		}
		return false;
	}

	//------------------------------------------------------------------------------------------
	// child elements

	protected static bool applyChild(object obj, XmlElement child)
	{
		// Methods take priority: an element named like both an add/set method and a field goes to
		// the method.
		if (callMethod(obj, child))
		{
			return true;
		}

		MemberInfo member = findMember(obj.GetType(), child.LocalName);
		if (member == null)
		{
			return false;
		}

		Type mt = getMemberType(member);
		Type itemType = getItemType(mt);

		// A simple-typed member takes the element's trimmed text. For example, <tags>a, b</tags>
		// into a string[] gives {"a","b"}.
		if (isSimple(mt))
		{
			setMemberValue(obj, member, convert(child.InnerText.Trim(), mt));
		}
		else if (itemType != null)
		{
			// Each child builds one item with obj as its parent. Repeated children of one name
			// append, so file order is list order.
			object item = createObject(itemType, child, obj, null);
			if (mt.IsArray)
			{
				// The array grows by one per child: the old items are copied into a new array of
				// length n+1 and the new item goes last.
				Array old = getMemberValue(obj, member) as Array;
				int n = (old != null) ? old.Length : 0;
				Array arr = Array.CreateInstance(itemType, n + 1);
				if (old != null)
				{
					Array.Copy(old, arr, n);
				}
				arr.SetValue(item, n);
				setMemberValue(obj, member, arr);
			}
			else
			{
				IList list = getMemberValue(obj, member) as IList;
				if (list == null)
				{
					// A null list is created with the member type's parameterless constructor and
					// stored before the add.
					list = (IList)Activator.CreateInstance(mt);
					setMemberValue(obj, member, list);
				}
				list.Add(item);
			}
		}
		else
		{
			// A single class-typed member is replaced by the built object, so a repeated element
			// leaves the last one.
			setMemberValue(obj, member, createObject(mt, child, obj, null));
		}
		return true;
	}

	/// <summary>
	/// add&lt;Name&gt; or set&lt;Name&gt; for a child element: the overload whose parameters are all
	/// bound, binding most.
	/// </summary>
	protected static bool callMethod(object obj, XmlElement child)
	{
		Type type = obj.GetType();
		// Text counts only for an element holding text and no child elements; any other element
		// gives empty text.
		string text = child.HasChildNodes && child.SelectSingleNode("*") == null ? child.InnerText.Trim() : string.Empty;

		MethodInfo best = null;
		int bestCount = -1;
		foreach (string prefix in new string[] { "add", "set" })
		{
			foreach (MethodInfo m in findMethods(type, prefix + child.LocalName))
			{
				ParameterInfo[] pars = m.GetParameters();
				// Strict greater-than keeps the first found on ties, and add is searched before
				// set, so add wins a tie. Parameterless overloads are never chosen.
				if (pars.Length > 0 && pars.Length > bestCount && canBind(pars, child, text))
				{
					best = m;
					bestCount = pars.Length;
				}
			}
		}
		if (best == null)
		{
			return false;
		}

		ParameterInfo[] ps = best.GetParameters();
		object[] args = new object[ps.Length];
		HashSet<string> consumed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		int complexIndex = -1;
		int textIndex = textParamIndex(ps, child);

		for (int i = 0; i < ps.Length; i++)
		{
			XmlAttribute att = findAttribute(child, ps[i].Name);
			if (att != null && isSimple(ps[i].ParameterType))
			{
				args[i] = convert(att.Value, ps[i].ParameterType);
				consumed.Add(att.Name);
			}
			else if (i == textIndex)
			{
				args[i] = text;
			}
			else
			{
				complexIndex = i;
			}
		}
		if (complexIndex >= 0)
		{
			// The one parameter that was neither an attribute nor the text is built from the child
			// itself with obj as parent. consumed stops its fill from warning about attributes
			// already passed as arguments.
			args[complexIndex] = createObject(ps[complexIndex].ParameterType, child, obj, consumed);
		}

		best.Invoke(obj, args);
		return true;
	}

	protected static bool canBind(ParameterInfo[] pars, XmlElement child, string text)
	{
		// A parameter qualifies if it is a simple-typed attribute, the text slot with non-empty
		// text, or a class type that is not a collection of classes. At most one may be of that
		// last kind. Trace for <text lang="de">Hallo</text>: in setText(string language, string
		// txt), language binds lang and txt is the text slot, so it qualifies with 2 and outranks
		// setText(string txt).
		int complex = 0;
		int textIndex = textParamIndex(pars, child);
		for (int i = 0; i < pars.Length; i++)
		{
			Type pt = pars[i].ParameterType;
			XmlAttribute att = findAttribute(child, pars[i].Name);
			if (att != null && isSimple(pt))
			{
				continue;
			}
			else if (i == textIndex && text.Length > 0)
			{
				continue;
			}
			else if (!isSimple(pt) && pt.IsClass && getItemType(pt) == null)
			{
				complex++;
			}
			else
			{
				return false;
			}
		}
		return complex <= 1;
	}

	// the last string parameter without an attribute of its name takes the element's text
	protected static int textParamIndex(ParameterInfo[] pars, XmlElement child)
	{
		// Scanning from the end picks the last string parameter with no attribute of its name.
		for (int i = pars.Length - 1; i >= 0; i--)
		{
			if (pars[i].ParameterType == typeof(string) && findAttribute(child, pars[i].Name) == null)
			{
				return i;
			}
		}
		return -1;
	}

	//------------------------------------------------------------------------------------------
	// links by id

	protected static bool isLinkable(Type t)
	{
		// Depends on the registrations made so far in loadDefinitions, not on the full set.
		return dictLookup.ContainsKey(t);
	}

	protected static void addLink(Type type, string id, Action<object> apply)
	{
		PendingLink link = new PendingLink();
		link.type = type;
		link.id = id;
		link.apply = apply;
		link.where = currentFile;
		listLinks.Add(link);
	}

	protected static void resolveLinks()
	{
		foreach (PendingLink link in listLinks)
		{
			// Each link calls the registry getter with its id. An unknown id is logged with its
			// file and skipped, leaving that member or setter untouched.
			object target = dictLookup[link.type](link.id);
			if (target == null)
			{
				Debug.LogError(link.where + ": " + link.type.Name + " not found: " + link.id);
				continue;
			}
			link.apply(target);
		}
		// Cleared so a later load does not apply these links again.
		listLinks.Clear();
	}

	//------------------------------------------------------------------------------------------
	// reflection helpers

	protected static MemberInfo findMember(Type type, string name)
	{
		// IgnoreCase lets an attribute or element name match a member in any letter case.
		BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
		FieldInfo field = type.GetField(name, flags);
		// Readonly fields, read-only properties and indexers cannot be set, so they count as no
		// member.
		if (field != null && !field.IsInitOnly)
		{
			return field;
		}
		PropertyInfo prop = type.GetProperty(name, flags);
		if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0)
		{
			return prop;
		}
		return null;
	}

	protected static List<MethodInfo> findMethods(Type type, string name)
	{
		List<MethodInfo> list = new List<MethodInfo>();
		foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
		{
			// Generic methods are left out because they cannot be invoked without type arguments.
			if (string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase) && !m.IsGenericMethod)
			{
				list.Add(m);
			}
		}
		return list;
	}

	protected static Type getMemberType(MemberInfo member)
	{
		if (member is FieldInfo)
		{
			return ((FieldInfo)member).FieldType;
		}
		return ((PropertyInfo)member).PropertyType;
	}

	protected static object getMemberValue(object obj, MemberInfo member)
	{
		if (member is FieldInfo)
		{
			return ((FieldInfo)member).GetValue(obj);
		}
		// A write-only property reads as null, so applyChild starts a fresh list or array for it.
		return ((PropertyInfo)member).CanRead ? ((PropertyInfo)member).GetValue(obj, null) : null;
	}

	protected static void setMemberValue(object obj, MemberInfo member, object value)
	{
		if (member is FieldInfo)
		{
			((FieldInfo)member).SetValue(obj, value);
		}
		else
		{
			((PropertyInfo)member).SetValue(obj, value, null);
		}
	}

	// a parameter named language also takes the attribute lang
	protected static XmlAttribute findAttribute(XmlElement elem, string name)
	{
		foreach (XmlAttribute att in elem.Attributes)
		{
			if (string.Equals(att.Name, name, StringComparison.OrdinalIgnoreCase)
				|| (att.Name == "lang" && name == "language"))
			{
				return att;
			}
		}
		return null;
	}

	// element type of an array or List<> of a class type, else null
	protected static Type getItemType(Type t)
	{
		Type item = null;
		if (t.IsArray)
		{
			item = t.GetElementType();
		}
		else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
		{
			item = t.GetGenericArguments()[0];
		}
		// A collection of simple values is not an item list; isSimple treats it as one
		// comma-separated value.
		if (item == null || isSimple(item))
		{
			return null;
		}
		return item;
	}

	protected static bool isSimpleValue(Type t)
	{
		// IsPrimitive covers bool, char and the numeric types except decimal; other structs
		// besides the two vectors are not simple.
		return t == typeof(string) || t.IsPrimitive || t.IsEnum || t == typeof(Vector2) || t == typeof(Vector3);
	}

	// a value written as one attribute: plain values, and arrays or lists of them ("a,b,c")
	protected static bool isSimple(Type t)
	{
		if (isSimpleValue(t))
		{
			return true;
		}
		if (t.IsArray)
		{
			return isSimpleValue(t.GetElementType());
		}
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
		{
			return isSimpleValue(t.GetGenericArguments()[0]);
		}
		return false;
	}

	protected static object convert(string s, Type t)
	{
		if (t == typeof(string))
		{
			return s;
		}
		if (t.IsEnum)
		{
			// Enums parse by name, ignoring case and surrounding spaces.
			return Enum.Parse(t, s.Trim(), true);
		}
		if (t == typeof(bool))
		{
			string b = s.Trim().ToLowerInvariant();
			// Only true, 1 or yes give true; any other text, such as "on", gives false.
			return b == "true" || b == "1" || b == "yes";
		}
		if (t == typeof(Vector2))
		{
			// "1,2" gives (1,2). Fewer numbers than components throws, and loadFile then logs and
			// skips the definition.
			float[] f = (float[])convert(s, typeof(float[]));
			return new Vector2(f[0], f[1]);
		}
		if (t == typeof(Vector3))
		{
			float[] f = (float[])convert(s, typeof(float[]));
			return new Vector3(f[0], f[1], f[2]);
		}
		if (t.IsPrimitive)
		{
			// Invariant culture parses "0.5" the same way whatever the machine's locale.
			return Convert.ChangeType(s.Trim(), t, CultureInfo.InvariantCulture);
		}

		// Reached only for arrays or lists of simple values. Empty parts are dropped, so "1,,2 "
		// gives {1,2} and an empty string gives an empty collection.
		Type itemType = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
		List<string> parts = new List<string>();
		foreach (string part in s.Split(','))
		{
			if (part.Trim().Length > 0)
			{
				parts.Add(part.Trim());
			}
		}
		IList list;
		if (t.IsArray)
		{
			list = Array.CreateInstance(itemType, parts.Count);
			for (int i = 0; i < parts.Count; i++)
			{
				list[i] = convert(parts[i], itemType);
			}
		}
		else
		{
			list = (IList)Activator.CreateInstance(t);
			foreach (string part in parts)
			{
				list.Add(convert(part, itemType));
			}
		}
		return list;
	}

	protected static string describe(XmlElement elem)
	{
		// Messages name an element by its id attribute when it has one.
		XmlAttribute att = findAttribute(elem, "id");
		if (att != null)
		{
			return elem.Name + " " + att.Value;
		}
		return elem.Name;
	}
}
