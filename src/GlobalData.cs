/*
 * Builds the lookup tables a source converter uses to recognise calls to .NET library members, and
 * then rewrites matching text in place. The base LoadTypes and LoadTypeMembers overloads are given
 * ProcessType and ProcessTypeMembers as handlers. ProcessType registers each reflected type, its
 * events and delegate signatures with the base and with the namespace and type registries.
 * ProcessTypeMembers files methods, properties, fields and interface shapes into per-name maps and
 * counters. The Convert* methods read those maps by identifier, search the text with Find and
 * apply the stored conversion to the first match. The maps and counters are only filled by the
 * member pass.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Every table below is keyed by a member or event name rather than by owning type, so members with
/// the same name on different types share one entry list.
/// </summary>
internal class GlobalData : GlobalDataBase
{
	// ---------------- Statics ----------------

	// Each one of these is set to true after the built-in types are first loaded, so that they aren't loaded again.
	private static bool string_type_loaded;
	/// <summary>
	/// Being static, these flags are shared by every GlobalData instance in the process, so only
	/// the first instance that processes System.Convert sees is_convert_type as true.
	/// </summary>
	private static bool convert_type_loaded;
	private static bool math_type_loaded;

	// ---------------- Fields ----------------

	private IdentifierMap<ConvertedSymbol> fields = new IdentifierMap<ConvertedSymbol>();
	/// <summary>
	/// Non-protected properties, keyed like fields and read by ConvertStaticPropertyAccess;
	/// System.String's properties are left out on its first load.
	/// </summary>
	private IdentifierMap<ConvertedSymbol> properties = new IdentifierMap<ConvertedSymbol>();
	/// <summary>
	/// Only non-protected methods that return a value land here, so ConvertFunctionCall never
	/// matches a void method.
	/// </summary>
	private IdentifierMap<ConvertedSymbol> functions = new IdentifierMap<ConvertedSymbol>();
	/// <summary>
	/// Counts per member name of how many property or field entries have a value-type type. Fields
	/// are counted whether or not they are protected, properties only when they are not protected.
	/// </summary>
	private Dictionary<string, int> value_type_member_counts = new Dictionary<string, int>();
	private Dictionary<string, int> reference_type_member_counts = new Dictionary<string, int>();
	/// <summary>
	/// Counts per method name of non-protected methods returning a value type or reference type;
	/// ToString and void methods are never counted.
	/// </summary>
	private Dictionary<string, int> value_type_return_counts = new Dictionary<string, int>();
	private Dictionary<string, int> reference_type_return_counts = new Dictionary<string, int>();
	/// <summary>
	/// One entry per event found on a class or interface other than System.String, keyed by the
	/// event name, read by ConvertNewDelegate.
	/// </summary>
	private IdentifierMap<ConvertedNewOrDelegateEvent> type_events = new IdentifierMap<ConvertedNewOrDelegateEvent>();
	/// <summary>
	/// Keyed by parent_pot_type_identifier, each list holds one ConvertedType per interface
	/// processed under that key; handed to GlobalDataAccess for namespace and member-init lookups.
	/// </summary>
	private Dictionary<string, List<ConvertedType>> interfaces = new Dictionary<string, List<ConvertedType>>();
	/// <summary>
	/// Only methods with at least one parameter whose detail reports is_interface get an entry, and
	/// only if no same-name, same-arity sibling has a generic parameter type in an interface
	/// position.
	/// </summary>
	private IdentifierMap<ConvertedOverload> overloads = new IdentifierMap<ConvertedOverload>();
	/// <summary>
	/// One shared search setting passed to Find.FindIdentifier in ConvertStaticPropertyAccess, in
	/// place of the per-symbol detail that the other searches use.
	/// </summary>
	private RemoveTypeArgumentsInfo static_property_search_info = new RemoveTypeArgumentsInfo(false, false, true, false, 0, 0, false);

	// ---------------- Constructors ----------------

	internal GlobalData(string folder_path, string @namespace) : base(folder_path, @namespace)
	{
	}

	/// <summary>
	/// Both constructors only forward to the base; every map and counter here stays empty until the
	/// member pass runs.
	/// </summary>
	internal GlobalData(string assembly_location, bool download_assembly, out bool from_cache) : base(assembly_location, download_assembly, out from_cache)
	{
	}

	// ---------------- Methods ----------------

	internal void LoadTypes()
	{
		// ProcessType is wrapped as the base's TypeHandler delegate.
		LoadTypes(new GlobalDataBase.TypeHandler(ProcessType));
	}

	internal void LoadTypeMembers(Dictionary<string, List<AttributeOrCollectionInitializerRequiredParameterOrMethodCallExtensionInfo>> StaticImports, Dictionary<string, List<AttributeOrCollectionInitializerRequiredParameterOrMethodCallExtensionInfo>> StaticAndGlobalImports)
	{
		// The two import maps are forwarded unchanged; ProcessTypeMembers uses them to decide
		// whether an "Item" indexer property is skipped.
		LoadTypeMembers(new GlobalDataBase.TypeMembersHandler(ProcessTypeMembers), StaticImports, StaticAndGlobalImports);
	}

	/// <summary>
	/// The lookup uses the same identifier and generic-count key that ProcessTypeMembers uses when
	/// it appends static members. The list handed back is that stored list itself, so adding to it
	/// changes what later callers see. False only when the base returns null.
	/// </summary>
	internal bool TryGetStaticMembers(string type_identifier, int generic_param_count, out List<ConvertedRemoveTypeArgsMember> static_members)
	{
		ConvertedRemoveTypeArgs group = GetOrAddRemoveTypeArguments(type_identifier, generic_param_count);
		if (group != null)
		{
			static_members = group.condensed_static_members;
			return true;
		}
		else
		{
			static_members = null;
			return false;
		}
	}

	/// <summary>
	/// Unknown names give 0 rather than throwing. For example, if two reflected types each declare
	/// a public int property named Count, this returns 2 for "Count".
	/// </summary>
	internal int GetValueTypeMemberCount(string identifier)
	{
		if (value_type_member_counts.ContainsKey(identifier))
			return value_type_member_counts[identifier];
		else
			return 0;
	}

	/// <summary>
	/// Same lookup as the value-type count, over members whose type is not a value type; 0 when the
	/// name was never seen.
	/// </summary>
	internal int GetReferenceTypeMemberCount(string identifier)
	{
		if (reference_type_member_counts.ContainsKey(identifier))
			return reference_type_member_counts[identifier];
		else
			return 0;
	}

	/// <summary>
	/// Counts non-protected methods with a value-type return by name; for example, two types each
	/// declaring a public method Parse returning int give 2.
	/// </summary>
	internal int GetValueTypeReturnCount(string identifier)
	{
		if (value_type_return_counts.ContainsKey(identifier))
			return value_type_return_counts[identifier];
		else
			return 0;
	}

	/// <summary>
	/// Counts non-protected methods with a reference-type return by name; 0 for unknown names.
	/// </summary>
	internal int GetReferenceTypeReturnCount(string identifier)
	{
		if (reference_type_return_counts.ContainsKey(identifier))
			return reference_type_return_counts[identifier];
		else
			return 0;
	}

	internal bool HasNamespace(string @namespace)
	{
		// The answer is drawn from the interfaces map, so it only reflects interfaces recorded by
		// the member pass.
		return GlobalDataAccess.HasNamespace(@namespace, interfaces);
	}

	internal bool TryGetQualifiedMemberInit(string @namespace, string file_path, int index, string starting_identifier, int prohibited_file_scope, List<string> parameter_inits, string captured_init, out string auto_member_init, out string global_method_qualifier, bool must_guarrantee_convert)
	{
		// The leading false and this instance's interfaces map are passed to the shared
		// implementation; every other argument is forwarded as given.
		return GlobalDataAccess.TryGetQualifiedMemberInit(false, @namespace, file_path, index, starting_identifier, prohibited_file_scope, parameter_inits, captured_init, out auto_member_init, out global_method_qualifier, must_guarrantee_convert, interfaces);
	}

	internal bool TryGetMemberInit(string @namespace, string file_path, int index, out string auto_member_init, bool must_guarrantee_convert)
	{
		// Same forwarding pattern as the qualified variant, without the scope and argument lists.
		return GlobalDataAccess.TryGetMemberInit(false, @namespace, file_path, index, out auto_member_init, must_guarrantee_convert, interfaces);
	}

	private void ProcessType(Type type)
	{
		// Outside C# mode, names on the ignore list are dropped here; in C# mode every type
		// continues.
		if (!_is_csharp && GlobalDataCollection.IsIgnoredName(type.Name))
			return;

		string namespace_identifier, identifier;
		GlobalDataCollection.GetTypeIdentifiers(type, out namespace_identifier, out identifier);

		// A type for which no identifier can be derived is dropped before any registry or table is
		// touched.
		if (identifier.Length == 0)
			return;

		// The generic count is the number of generic arguments on the type itself; for example, a
		// two-parameter dictionary type gives 2, and a non-generic type gives 0.
		int generic_param_count;
		if (type.IsGenericType)
			generic_param_count = type.GetGenericArguments().Length;
		else
			generic_param_count = 0;

		// Enums pass null instead of their interface list, so no interfaces are recorded for them.
		AddPotentialType(identifier, namespace_identifier, generic_param_count, type.BaseType, type.IsEnum? null : type.GetInterfaces());

		// Enums, non-primitive structs, and classes or interfaces other than System.String each
		// take one branch. Primitive value types such as Int32 take none of them, yet still reach
		// the delegate check and namespace registration below.
		if (type.IsEnum)
			AddEnum(identifier, namespace_identifier);
		else if (type.IsValueType && !type.IsPrimitive)
		{
			// Structs are recorded as structs and then registered like classes, without the event
			// scan.
			AddStruct(identifier, namespace_identifier);
			RegisterType(type, namespace_identifier, identifier);
		}
		else if ((type.IsInterface || type.IsClass) && identifier != "System.String")
		{
			// System.String is kept out of this branch, so its events are never recorded.
			RegisterType(type, namespace_identifier, identifier);

			// Event names
			EventInfo[] events = type.GetEvents();
			if (events != null && events.Length > 0)
			{
				string method_event_type_namespace_identifier, method_event_type_identifier, method_event_type_generic_args;
				foreach (EventInfo evt in events)
				{
					// Only the handler type's namespace and identifier are kept; its
					// generic-argument text is not used.
					GlobalDataCollection.GetTypeDetails(evt.EventHandlerType, out method_event_type_namespace_identifier, out method_event_type_identifier, out method_event_type_generic_args);

					ConvertedNewOrDelegateEvent data = new ConvertedNewOrDelegateEvent(evt.Name, identifier, method_event_type_namespace_identifier, method_event_type_identifier);

					AddEvent(evt.Name, data);
					// Each event goes both to the base through AddEvent and to type_events under
					// its bare name, so same-named events on different types share one key.
					type_events.Add(data, evt.Name);
				}
			}
		}

		// Delegate types are recognised from the base-type identifiers returned for the class.
		if (type.IsClass)
		{
			GlobalDataCollection.GetBaseTypeIdentifiers(type, out string namespace_id, out string base_id);

			if (namespace_id == "MulticastDelegate" || namespace_identifier == "Delegate")
			{
				// A delegate's shape is read from its Invoke method; if Invoke cannot be found,
				// nothing is recorded for the delegate.
				MethodInfo method = type.GetMethod("Invoke");

				if (method != null)
				{
					List<CheckReturnValueInfo> method_details = new List<CheckReturnValueInfo>();

					ParameterInfo[] parameters = method.GetParameters();
					int required_param_count = 0;
					// The return type is judged by its Name, so any type named Void counts as no
					// return value.
					bool is_function = method.ReturnType.Name != "Void";
					int param_length = parameters != null ? parameters.Length : 0;

					if (parameters != null)
					{
						foreach (ParameterInfo param in parameters)
						{
							// Parameters that are not optional count as required; for example,
							// (int a, string b = null) gives 2 parameters with 1 required.
							if (param.IsOptional == false)
								required_param_count++;

							GlobalDataCollection.GetTypeDetails(param.ParameterType, out string param_id, out string param_generic_args, out string param_attribute_class_namespace_identifier);

							method_details.Add(new CheckReturnValueInfo(param.Name, param_id, param_attribute_class_namespace_identifier, param_generic_args, new GenericArgumentInfo()));
						}
					}

					// Builds the type-parameter text from the type's generic argument names. For
					// example, arguments T1 and T2 give "<T1, T2>", and a non-generic delegate
					// gives "". The != "<" test keeps a comma from being placed before the first
					// name.
					string generic_params = "";
					if (generic_param_count > 0)
					{
						generic_params += "<";
						Type[] generic_args = type.GetGenericArguments();

						foreach (Type item in generic_args)
						{
							if (generic_params != "<")
								generic_params += ", ";
							generic_params += item.Name;
						}
						generic_params += ">";
					}

					// The delegate is filed under namespace_identifier, which at this point still
					// holds the value from GetTypeIdentifiers; it is overwritten just below.
					AddDelegate(namespace_identifier, new ConvertedMethodCall(identifier, generic_param_count, is_function, generic_params, param_length, required_param_count, method_details));
				}
			}
		}

		// Splits the identifier on the CLR namespace. For example, identifier "System.IO.File"
		// with Namespace "System.IO" leaves "File"; the +1 skips the dot. Types without a
		// namespace are registered under "".
		if (type.Namespace != null && type.Namespace.Length > 0)
		{
			namespace_identifier = type.Namespace;
			identifier = identifier.Substring(namespace_identifier.Length + 1);
		}
		else
		{
			namespace_identifier = "";
		}

		NamespaceRegistry.AddPartialNamespace(namespace_identifier, identifier);

		// C# mode registers the type as resurrected; otherwise it is added as a plain type with
		// empty strings for the other name parts.
		if (_is_csharp)
		{
			TypeRegistry.AddResurrectedType(namespace_identifier, identifier, type.IsEnum);
		}
		else
		{
			TypeRegistry.AddType(namespace_identifier, "", identifier, "", "", type.IsEnum, null);
		}
	}

	private void ProcessTypeMembers(Type system_type, string parent_pot_type_identifier, string method_var_type_identifier, Dictionary<string, List<AttributeOrCollectionInitializerRequiredParameterOrMethodCallExtensionInfo>> StaticImports, Dictionary<string, List<AttributeOrCollectionInitializerRequiredParameterOrMethodCallExtensionInfo>> StaticAndGlobalImports, bool skip_interface_info)
	{
		// Indicates whether the built-in String, Convert, or Math classes are being processed the first time.
		bool is_string_type = false, is_convert_type = false, is_math_type = false;
		// Only the first call for each of these three types sets its flag, so the special handling
		// below applies at most once per process.
		if (!string_type_loaded && method_var_type_identifier == "System.String")
		{
			is_string_type = true;
			string_type_loaded = true;
		}
		else if (!convert_type_loaded && method_var_type_identifier == "System.Convert")
		{
			is_convert_type = true;
			convert_type_loaded = true;
		}
		else if (!math_type_loaded && method_var_type_identifier == "System.Math")
		{
			is_math_type = true;
			math_type_loaded = true;
		}

		// Get Methods
		Type[] potential_type_args = null;
		// The group is fetched or created with the same key TryGetStaticMembers uses, so static
		// members appended below become visible through it.
		ConvertedRemoveTypeArgs potential_types;
		int potential_type_num_generic_params;
		if (system_type.IsGenericType)
		{
			potential_type_args = system_type.GetGenericArguments();
			potential_type_num_generic_params = potential_type_args.Length;
		}
		else
			potential_type_num_generic_params = 0;
		potential_types = GetOrAddRemoveTypeArguments(method_var_type_identifier, potential_type_num_generic_params);

		MethodInfo[] methods = system_type.GetMethods(GlobalDataCollection.DECLARED_METHODS);
		for (int j = 0; j < methods.Length; j++)
		{
			// Methods on the ignore check are skipped before any other test.
			if (GlobalDataCollection.IsIgnoredMethod(methods[j]))
				continue;
			// Names listed as globally inherited are skipped, except ToString while System.Convert
			// is on its first load.
			if (!GlobalDataCollection._global_inherited_methods.Contains(methods[j].Name) || (is_convert_type && methods[j].Name == "ToString"))
			{
				if (GlobalDataCollection.IsIgnoredName(methods[j].Name))
					continue;
				// Special-name methods, such as property accessors, are left to the property pass.
				if (methods[j].IsSpecialName)
					continue;

				string qualified_member_identifier;
				// A name that either keyword check accepts is stored with a leading "@"; other
				// names are stored unchanged.
				if (KeywordFunctions.IsCsKeyword(methods[j].Name) || KeywordFunctions.IsCppKeyword(methods[j].Name))
					qualified_member_identifier = "@" + methods[j].Name;
				else
					qualified_member_identifier = methods[j].Name;

				// On the first load of System.Math, methods named in static_math_macros are left
				// out entirely.
				if (is_math_type && ConversionHelpers.static_math_macros.Contains(qualified_member_identifier))
					continue;

				// IsFamily is true only for plain protected members, so protected internal methods
				// are treated as not protected and go into the name maps.
				bool is_protected = methods[j].IsFamily;
				bool has_return_value = methods[j].ReturnType != typeof(void);

				// Return Type
				string ReturnTypeAndDet_identifier, ReturnTypeAndDet_attribute_class_namespace_identifier, ReturnTypeAndDet_generics;
				// Void methods get empty strings, which keeps the later .Length checks on these
				// values from meeting null.
				if (has_return_value)
					GlobalDataCollection.GetTypeDetails(methods[j].ReturnType, out ReturnTypeAndDet_identifier, out ReturnTypeAndDet_attribute_class_namespace_identifier, out ReturnTypeAndDet_generics);
				else
				{
					ReturnTypeAndDet_identifier = "";
					ReturnTypeAndDet_attribute_class_namespace_identifier = "";
					ReturnTypeAndDet_generics = "";
				}

				ParameterInfo[] args = methods[j].GetParameters();

				string ReturnTypeAndDet_type_namespace_identifier = GetTypeNamespace(ReturnTypeAndDet_identifier);
				// Only the method's own generic arguments are listed here; the type's arguments
				// are in potential_type_args.
				Type[] generic_params = methods[j].GetGenericArguments();

				GenericArgumentInfo ReturnDetails;
				if (has_return_value)
					ReturnDetails = GenericArgumentFunctions.GetReturnDetails(potential_type_args, generic_params, ReturnTypeAndDet_identifier, ReturnTypeAndDet_attribute_class_namespace_identifier, ReturnTypeAndDet_generics);
				else
					ReturnDetails = null;

				int required_param_count;
				List<bool> parameter_is_interface;
				List<string> parameter_types;
				bool is_variadic;

				// Besides the per-parameter details, this reports whether any parameter is
				// interface-typed (is_variadic) and the type text of those parameters,
				// index-aligned with args.
				List<CheckReturnValueInfo> method_details = GetMethodDetails(args, generic_params, potential_type_args, out required_param_count, out parameter_is_interface, out parameter_types, out is_variadic);

				ConvertedSymbol method = new ConvertedSymbol(SymbolKind.Methods, qualified_member_identifier, ReturnTypeAndDet_identifier, is_protected, methods[j].IsStatic, method_var_type_identifier, system_type.IsGenericType, false, false, ReturnTypeAndDet_attribute_class_namespace_identifier, ReturnTypeAndDet_generics, ReturnTypeAndDet_type_namespace_identifier, method_details, ReturnDetails, has_return_value, _is_csharp);

				// Every method, protected or not, is added to the base; only the name maps and
				// counters below skip protected ones.
				AddMethod(parent_pot_type_identifier, method, methods[j].IsAbstract);

				// Don't add protected methods into the method and property name hashmaps.
				if (!is_protected)
				{
					// ToString is kept out of the return-type assist and both return counters,
					// although it can still enter functions and overloads.
					if (has_return_value && qualified_member_identifier != "ToString")
					{
						AddReturnTypeAssist(method);

						if (methods[j].ReturnType.IsValueType)
						{
							if (value_type_return_counts.ContainsKey(qualified_member_identifier))
								value_type_return_counts[qualified_member_identifier]++;
							else
								value_type_return_counts.Add(qualified_member_identifier, 1);
						}
						else
						{
							if (reference_type_return_counts.ContainsKey(qualified_member_identifier))
								reference_type_return_counts[qualified_member_identifier]++;
							else
								reference_type_return_counts.Add(qualified_member_identifier, 1);
						}
					}
					// Static methods are also listed in the condensed group, with their required
					// parameter count passed twice and a flag for whether it is above zero.
					if (method.is_static)
						potential_types.condensed_static_members.Add(new ConvertedRemoveTypeArgsMember(qualified_member_identifier, false, false, has_return_value, (method.required_param_count > 0), method.required_param_count, method.required_param_count, false, (ReturnTypeAndDet_generics.Length > 0)));

					bool returns_array = false;

					// Only value-returning methods go into functions; returns_array is captured
					// here for the overload entry.
					if (has_return_value)
					{
						returns_array = methods[j].ReturnType.IsArray;
						functions.Add(method, qualified_member_identifier);
					}
					if (args.Length > 0)
					{
						try
						{
							// An overload entry is considered only when GetMethodDetails saw at
							// least one interface-typed parameter.
							if (is_variadic)
							{
								// On Convert's first load, its To* methods are dropped here;
								// continue moves straight to the next method.
								if (is_convert_type && StringHelpers.StartsWith(qualified_member_identifier, "To"))
								{
									continue;
								}

								// Compares this method against every other non-ignored method with
								// the same name and the same number of parameters.
								bool can_be_overloaded = false, has_generic_param = false;
								for (int i = 0; i < methods.Length; i++)
								{
									if (i != j && !GlobalDataCollection.IsIgnoredMethod(methods[i]))
									{
										if (methods[i].Name == methods[j].Name)
										{
											ParameterInfo[] other_args = methods[i].GetParameters();
											if (other_args.Length == args.Length)
											{
												Type[] other_generic_params = methods[i].GetGenericArguments();

												// The two type arrays are passed in the same
												// order as the call that built method_details.
												// This method's and the other overload's details are
												// therefore computed with the arrays in the same
												// roles.
												List<CheckReturnValueInfo> other_details = GetMethodDetails(other_args, other_generic_params, potential_type_args, out int _, out List<bool> _, out List<string> other_parameter_types, out bool _);

												for (int k = 0; k < args.Length; k++)
												{
													// Only positions where this method's parameter is
													// interface-typed are compared; other positions
													// never set either flag.
													if (parameter_is_interface[k])
													{
														// If a sibling has a generic type parameter in such
														// a position, scanning stops and this method gets no
														// overload entry.
														if (other_args[k].ParameterType.IsGenericParameter)
														{
															has_generic_param = true;
															break;
														}

														ConvertedMethodConversionDetails det1 = method_details[k].GetConversionDetails();
														ConvertedMethodConversionDetails det2 = other_details[k].GetConversionDetails();

														// Different generic indexes in the two conversion
														// details mark the method as overloaded. Otherwise,
														// differing parameter type texts mark it too. For
														// example, Foo(IA) beside Foo(IB) differ at position
														// 0, and IB's potential type is added to this
														// parameter's list when it is set.
														if (det1 != null && det2 != null && det1.id_generic_type_index != det2.id_generic_type_index)
															can_be_overloaded = true;
														else if (parameter_types[k] != other_parameter_types[k])
														{
															can_be_overloaded = true;

															ConvertedMethodConversionDetails det = method_details[k].GetConversionDetails();
															if (det != null && det.has_potential_types)
															{
																PotentialTypeInfo curtype = ConversionHelpers.GetPotentialType(other_parameter_types[k]);

																if (ConversionHelpers.IsPotentialTypeSet(curtype))
																	method_details[k].potential_types.Add(curtype);
															}
														}
													}
												}

												if (has_generic_param)
													break;
											}
										}
									}
								}

								if (!has_generic_param)
								{
									// can_be_overloaded ends up as ConvertedOverload's
									// type-overload setting, which makes ConvertOverloadArguments
									// require a type match on each argument.
									ConvertedOverload member = new ConvertedOverload(qualified_member_identifier, parent_pot_type_identifier, method_var_type_identifier, system_type.IsGenericType, has_return_value, methods[j].IsStatic, returns_array, args.Length, required_param_count, method_details, can_be_overloaded);
									overloads.Add(member, qualified_member_identifier);
								}
							}
						}
						catch
						{
						}
					}
				}
			}
		}

		// Get only the declared public properties of the type.
		bool class_has_item = (_is_csharp && StaticImports.ContainsKey(method_var_type_identifier)) || (!_is_csharp && StaticAndGlobalImports.ContainsKey(method_var_type_identifier));
		// Whether the "Item" indexer is skipped depends on the import map for the current mode:
		// StaticImports in C# mode, StaticAndGlobalImports otherwise, keyed by the type
		// identifier.
		bool class_has_item_of = GlobalDataCollection.HasItemOf(method_var_type_identifier);
		PropertyInfo[] type_properties = system_type.GetProperties(GlobalDataCollection.DECLARED_METHODS);
		for (int j = 0; j < type_properties.Length; j++)
		{
			if (class_has_item && type_properties[j].Name == "Item") // Indexers are always named "Item" in .NET.
				continue;
			if (class_has_item_of && type_properties[j].Name == "ItemOf")
				continue;

			if (!_is_csharp && GlobalDataCollection.IsIgnoredName(type_properties[j].Name))
				continue;

			// Properties for which no accessor is returned are skipped; static, protected and
			// abstract status are all read from this accessor.
			MethodInfo getorset_method = GlobalDataCollection.GetGetterSetterMethod(type_properties[j]);

			if (getorset_method == null)
				continue;

			string qualified_member_identifier;
			if (KeywordFunctions.IsCsKeyword(type_properties[j].Name) || KeywordFunctions.IsCsKeyword(type_properties[j].Name))
				qualified_member_identifier = "@" + type_properties[j].Name;
			else
				qualified_member_identifier = type_properties[j].Name;

			bool is_static = getorset_method.IsStatic;
			bool is_protected = getorset_method.IsFamily;

			string ReturnTypeAndDet_identifier, ReturnTypeAndDet_attribute_class_namespace_identifier, ReturnTypeAndDet_generics;
			GlobalDataCollection.GetTypeDetails(type_properties[j].PropertyType, out ReturnTypeAndDet_identifier, out ReturnTypeAndDet_attribute_class_namespace_identifier, out ReturnTypeAndDet_generics);

			string type_namespace_identifier = GetTypeNamespace(ReturnTypeAndDet_identifier);

			// A property typed by a generic parameter records its position; for example, T in a
			// single-parameter generic type gives 0. Other types give -1. The value goes in the
			// third slot, with the other slots at -1.
			int type_param_number = type_properties[j].PropertyType.IsGenericParameter ? type_properties[j].PropertyType.GenericParameterPosition : -1;

			// Generic Param Types
			GenericArgumentInfo ReturnTypeAndDet = new GenericArgumentInfo(-1, -1, type_param_number, -1);

			ConvertedSymbol property = new ConvertedSymbol(SymbolKind.Properties, qualified_member_identifier, ReturnTypeAndDet_identifier, is_protected, is_static, method_var_type_identifier, system_type.IsGenericType, type_properties[j].CanRead, type_properties[j].CanWrite, ReturnTypeAndDet_attribute_class_namespace_identifier, ReturnTypeAndDet_generics, type_namespace_identifier, null, ReturnTypeAndDet, false, _is_csharp);

			AddProperty(parent_pot_type_identifier, property, getorset_method.IsAbstract);

			// Don't add protected properties into the method and property name hashmaps.
			if (!is_protected)
			{
				// Static properties also join the condensed static list; the third flag passed
				// marks the entry as a property.
				AddReturnTypeAssist(property);
				if (is_static)
					potential_types.condensed_static_members.Add(new ConvertedRemoveTypeArgsMember(qualified_member_identifier, false, true, false, false, 0, 0, false, (ReturnTypeAndDet_generics.Length > 0)));

				// On String's first load its properties still reach AddProperty, the return-type
				// assist, the static list and the counters; only this name map is skipped.
				if (!is_string_type)
					properties.Add(property, qualified_member_identifier);

				if (type_properties[j].PropertyType.IsValueType)
				{
					if (value_type_member_counts.ContainsKey(qualified_member_identifier))
						value_type_member_counts[qualified_member_identifier]++;
					else
						value_type_member_counts.Add(qualified_member_identifier, 1);
				}
				else
				{
					if (reference_type_member_counts.ContainsKey(qualified_member_identifier))
						reference_type_member_counts[qualified_member_identifier]++;
					else
						reference_type_member_counts.Add(qualified_member_identifier, 1);
				}
			}
		}

		// Interfaces have no fields, so the field pass is only run for other types.
		if (!system_type.IsInterface)
		{
			foreach (FieldInfo fld in system_type.GetFields(GlobalDataCollection.DECLARED_METHODS))
			{
				if (fld.IsSpecialName || GlobalDataCollection.IsIgnoredField(fld))
					continue;

				if (!_is_csharp && GlobalDataCollection.IsIgnoredName(fld.Name))
					continue;

				string qualified_member_identifier;
				if (KeywordFunctions.IsCsKeyword(fld.Name) || KeywordFunctions.IsCppKeyword(fld.Name))
					qualified_member_identifier = "@" + fld.Name;
				else
					qualified_member_identifier = fld.Name;

				// Field counting happens before the protected check, so protected fields are
				// counted even though they are kept out of the fields map.
				if (fld.FieldType.IsValueType)
				{
					if (value_type_member_counts.ContainsKey(qualified_member_identifier))
						value_type_member_counts[qualified_member_identifier]++;
					else
						value_type_member_counts.Add(qualified_member_identifier, 1);
				}
				else
				{
					if (reference_type_member_counts.ContainsKey(qualified_member_identifier))
						reference_type_member_counts[qualified_member_identifier]++;
					else
						reference_type_member_counts.Add(qualified_member_identifier, 1);
				}

				string fieldDet_id_generic_args = "";
				GlobalDataCollection.GetTypeDetails(fld.FieldType, out string field_identifier, out string fieldDet_attribute_class_namespace_identifier, out fieldDet_id_generic_args);

				bool is_protected = fld.IsFamily;

				string fieldDetNamespace = GetTypeNamespace(field_identifier);

				// As with properties, a field typed by a generic parameter records its position,
				// and other fields record -1.
				int type_param_number = fld.FieldType.IsGenericParameter ? fld.FieldType.GenericParameterPosition : -1;

				// ID Generic Param Type
				GenericArgumentInfo fieldDet = new GenericArgumentInfo(-1, -1, type_param_number, -1);

				ConvertedSymbol field = new ConvertedSymbol(SymbolKind.Fields, qualified_member_identifier, field_identifier, is_protected, fld.IsStatic, method_var_type_identifier, system_type.IsGenericType, false, false, fieldDet_attribute_class_namespace_identifier, fieldDet_id_generic_args, fieldDetNamespace, null, fieldDet, false, _is_csharp);

				// Fields are added without an abstract flag, unlike methods and properties.
				AddField(parent_pot_type_identifier, field);

				// Don't add protected members into the method and property name hashmaps.
				if (!is_protected)
				{
					AddReturnTypeAssist(field);
					// Static fields join the condensed list with the first flag set, marking the
					// entry as a field.
					if (field.is_static)
						potential_types.condensed_static_members.Add(new ConvertedRemoveTypeArgsMember(qualified_member_identifier, true, false, false, false, 0, 0, false, (fieldDet_id_generic_args.Length > 0)));

					if (!is_string_type)
						fields.Add(field, qualified_member_identifier);
				}
			}
		}

		// Interface shape is recorded only for interfaces, and only when the caller does not ask
		// to skip it.
		if (system_type.IsInterface && !skip_interface_info)
		{
			Type[] implemented_interfaces = system_type.GetInterfaces();

			List<ImplementedInterface> ImplementedInterfaces = new List<ImplementedInterface>();
			for (int j = 0; j < implemented_interfaces.Length; j++)
			{
				GlobalDataCollection.GetTypeDetails(implemented_interfaces[j], out string type_name, out string generics_and_array_syntax, out string type_id_namespace_identifier);

				string generics;
				// Generic text is extracted only when the second output is non-empty; generic
				// interfaces also have their generic suffix removed from the name.
				if (generics_and_array_syntax.Length > 0)
					generics = GenericArgumentFunctions.GetGenerics(generics_and_array_syntax);
				else
					generics = "";

				string namespace_identifier;
				if (implemented_interfaces[j].IsGenericType)
					namespace_identifier = GlobalDataCollection.RemoveGenericSuffix(type_name);
				else
					namespace_identifier = type_name;

				int type_param_number = GenericArgumentFunctions.GetTypeParameterNumber(generics_and_array_syntax);

				ImplementedInterfaces.Add(new ImplementedInterface(namespace_identifier, generics, type_param_number));
			}

			ConvertedType curtype_and_det = new ConvertedType(parent_pot_type_identifier, method_var_type_identifier, ImplementedInterfaces, potential_type_num_generic_params);

			EventInfo[] evts = system_type.GetEvents(GlobalDataCollection.DECLARED_METHODS);
			for (int j = 0; j < evts.Length; j++)
			{
				// Only the interface's own declared events are added to its record.
				curtype_and_det.AddEvent(evts[j].Name);
			}

			MethodInfo[] interface_methods = system_type.GetMethods(GlobalDataCollection.DECLARED_METHODS);
			for (int j = 0; j < interface_methods.Length; j++)
			{
				if (GlobalDataCollection.IsIgnoredMethod(interface_methods[j]) || interface_methods[j].IsSpecialName) // IsSpecialName is true for property getter and setter methods.
					continue;

				string qualified_member_identifier;
				if (KeywordFunctions.IsCsKeyword(interface_methods[j].Name) || KeywordFunctions.IsCppKeyword(interface_methods[j].Name))
					qualified_member_identifier = "@" + interface_methods[j].Name;
				else
					qualified_member_identifier = interface_methods[j].Name;

				List<string> parameter_type_args = null;
				ParameterInfo[] parameters = interface_methods[j].GetParameters();

				int length;
				if (parameters == null)
					length = 0;
				else
				{
					// Each parameter is matched against the method's own generic arguments and the
					// interface's generic arguments.
					Type[] args_generic_params = interface_methods[j].GetGenericArguments();

					length = parameters.Length;
					for (int k = 0; k < parameters.Length; k++)
					{
						GlobalDataCollection.GetTypeDetails(parameters[k].ParameterType, out string param_identifier, out string param_attribute_class_namespace_identifier, out string param_generic_stuff);

						bool is_generic = GenericArgumentFunctions.GetGenericPositions(parameters[k], param_identifier, param_attribute_class_namespace_identifier, param_generic_stuff, args_generic_params, potential_type_args, out int iface_pos, out int descendent_pos, out int iface_array_pos, out int descendent_array_pos);

						// The first non-negative position wins, in the order interface,
						// descendant, interface array, descendant array. Interface positions go to
						// has_args_generic_param and descendant positions to
						// has_potential_type_param. For example, iface_pos -1 with descendent_pos
						// 1 gives has_potential_type_param 1.
						int has_args_generic_param = -1;
						int has_potential_type_param = -1;

						if (is_generic)
						{
							if (iface_pos > -1)
								has_args_generic_param = iface_pos;
							else if (descendent_pos > -1)
								has_potential_type_param = descendent_pos;
							else if (iface_array_pos > -1)
								has_args_generic_param = iface_array_pos;
							else if (descendent_array_pos > -1)
								has_potential_type_param = descendent_array_pos;
						}

						// The list stays null for a parameterless method, since GetParameters
						// returns an empty array and the loop body never runs.
						if (parameter_type_args == null)
							parameter_type_args = new List<string>();
						parameter_type_args.Add(GlobalDataAccess.GetParameterTypeArg(param_identifier, param_attribute_class_namespace_identifier, param_generic_stuff, is_generic, has_args_generic_param, has_potential_type_param));
					}
				}

				string return_type;
				// A generic-parameter return type becomes "T" plus its position, for example "T0".
				// Other names have their arity cut after the backtick, so "List`1" becomes
				// "List`"; a name ending in a backtick or without one is kept as is.
				if (interface_methods[j].ReturnType.IsGenericParameter)
					return_type = "T" + interface_methods[j].ReturnType.GenericParameterPosition;
				else
				{
					return_type = interface_methods[j].ReturnType.Name;
					int index = StringHelpers.IndexOfChar(return_type, '`');
					if (index > -1 && index != return_type.Length - 1)
						return_type = return_type.Substring(0, index).Trim() + "`";
				}

				curtype_and_det.CreateMethodArgumentAssist(qualified_member_identifier, length, parameter_type_args, return_type);
			}

			PropertyInfo[] interface_properties = system_type.GetProperties(GlobalDataCollection.DECLARED_METHODS);
			for (int j = 0; j < interface_properties.Length; j++)
			{
				string property_name;
				if (interface_properties[j].PropertyType.IsGenericParameter)
					property_name = "T" + interface_properties[j].PropertyType.GenericParameterPosition;
				else
				{
					property_name = interface_properties[j].PropertyType.Name;
					int index = StringHelpers.IndexOfChar(property_name, '`');
					if (index > -1 && index != property_name.Length - 1)
						property_name = property_name.Substring(0, index).Trim() + "`";
				}

				// Properties are stored as zero-argument assists under their raw name, without "@"
				// escaping, and their type text is built with the same rules as return types.
				curtype_and_det.CreateMethodArgumentAssist(interface_properties[j].Name, 0, null, property_name);
			}

			// Several interfaces can share one parent key; each is appended to the key's list in
			// processing order.
			if (!interfaces.ContainsKey(parent_pot_type_identifier))
				interfaces.Add(parent_pot_type_identifier, new List<ConvertedType>());
			interfaces[parent_pot_type_identifier].Add(curtype_and_det);
		}
	}

	private List<CheckReturnValueInfo> GetMethodDetails(ParameterInfo[] args, Type[] method_var_type_args, Type[] potential_type_args, out int required_param_count, out List<bool> parameter_is_interface, out List<string> parameter_types, out bool is_variadic)
	{
		required_param_count = 0;
		// A null args array gives null for the list and for every list output; callers in this
		// file then index parameter_is_interface, so they rely on a non-null array.
		if (args == null)
		{
			parameter_is_interface = null;
			parameter_types = null;
			is_variadic = false;
			return null;
		}
		parameter_is_interface = new List<bool>();
		parameter_types = new List<string>();
		is_variadic = false;

		int iface_pos, descendent_pos;
		int iface_array_pos, descendent_array_pos;

		List<CheckReturnValueInfo> method_details = new List<CheckReturnValueInfo>();
		foreach (ParameterInfo param in args)
		{
			// Optional parameters are not counted, so a method (a, b = 1, c = 2) reports 3 details
			// with 1 required.
			if (param.IsOptional == false)
				required_param_count++;

			GlobalDataCollection.GetTypeDetails(param.ParameterType, out string id, out string id_generic_args, out string method_attribute_class_namespace_identifier);

			// Positions of the parameter type within the method's and the owning type's generic
			// arguments are packed into a GenericArgumentInfo for this parameter.
			GenericArgumentFunctions.GetGenericPositions(param, id, id_generic_args, method_attribute_class_namespace_identifier, method_var_type_args, potential_type_args, out iface_pos, out descendent_pos, out iface_array_pos, out descendent_array_pos);

			GenericArgumentInfo method_arg_generic_types = new GenericArgumentInfo(iface_pos, descendent_pos, iface_array_pos, descendent_array_pos);

			GlobalDataCollection.GetParameterFlags(param, out bool is_params, out bool has_generic_param);

			if (param.IsOptional)
				GlobalDataCollection.GetDefaultValue(param);

			CheckReturnValueInfo data = new CheckReturnValueInfo(param.Name, id, method_attribute_class_namespace_identifier, id_generic_args, method_arg_generic_types);

			bool arg_is_interface = data.is_interface;

			// Interface parameters store their id joined with the third output as the comparison
			// text, and set is_variadic; other parameters store "" so the lists stay index-aligned
			// with args.
			string x;
			if (arg_is_interface)
			{
				x = id + method_attribute_class_namespace_identifier;
				is_variadic = true;
			}
			else
				x = "";

			parameter_is_interface.Add(arg_is_interface);
			parameter_types.Add(x);

			method_details.Add(data);
		}
		return method_details;
	}

	internal bool ConvertOverloadCall(ref string lang, bool is_var_args, string file_path, string identifier, int number_of_chars)
	{
		// Overloads are tried in the order they were added; the first candidate that Find locates
		// with a non-empty match is converted, and true is returned even if no argument text
		// changes.
		List<ConvertedOverload> methods = overloads.GetItems(identifier);
		if (methods != null)
		{
			for (int i = 0; i < methods.Count; i++)
			{
				// Case-sensitive search applies in C# mode, case-insensitive otherwise.
				if (Find.FindIdentifier(lang, methods[i].name, number_of_chars, TargetScope.Global, methods[i].is_static, methods[i].type_identifier, methods[i].is_generic, "", false, out string entire_found_identifier, out string args_to_convert, file_path, out int identifier_index, out int to_range, methods[i].detail, is_var_args, _is_csharp ? SearchMode.CaseSensitive : SearchMode.CaseInsensitive) && entire_found_identifier.Length != 0)
				{
					ConvertOverloadArguments(ref lang, number_of_chars, methods[i].name, args_to_convert, methods[i]);
					return true;
				}
			}
		}
		return false;
	}

	private void ConvertOverloadArguments(ref string lang, int index, string method_name, string args_to_convert, ConvertedOverload methodd)
	{
		string before_generic_list_removed_str;
		// number_of_chars arrives here as the search index for the opening bracket; without one,
		// the text is left as it is.
		int open_pos = ArgumentFunctions.GetOpenBracketPosition(lang, index, method_name, out before_generic_list_removed_str);
		if (open_pos == -1)
			return;

		string original = lang;
		string within_scope = BracketFunctions.GetBracketContents(lang, open_pos, BracketType.Round);
		// Arguments are split on top-level commas and trimmed; for example, "a,  b" gives ["a",
		// "b"].
		string[] params_in = StringFunctions.SplitArguments(within_scope, ',');
		for (int i = 0; i < params_in.Length; i++)
			params_in[i] = params_in[i].Trim();

		bool removed_str = false;

		// Conversion runs only when there is argument text, the count lies between the required
		// and maximum counts, and parameter details exist.
		if (within_scope.Length > 0 && params_in.Length <= methodd.max_param_count && params_in.Length >= methodd.required_param_count && methodd.parameter_details != null)
		{
			// For type-overloaded methods, every argument must match its parameter; the first
			// mismatch leaves the text as it was and stops.
			if (methodd.has_type_overloads)
			{
				for (int i = 0; i < params_in.Length; i++)
				{
					if (!ConversionHelpers.IsTypeMatch(params_in[i], methodd.parameter_details[i]))
					{
						lang = original;
						return;
					}
				}
			}
			for (int i = 0; i < methodd.parameter_details.Count; i++)
			{
				if (!methodd.parameter_details[i].is_interface)
					continue;

				// Fewer arguments than parameters are allowed, because of optional parameters;
				// conversion stops at the first parameter without an argument.
				if (i >= params_in.Length) // Could have optional params.
					break;

				ConvertedMethodConversionDetails conversion_detail = methodd.parameter_details[i].GetConversionDetailsFor(args_to_convert, before_generic_list_removed_str);
				if (conversion_detail != null)
				{
					bool per_param_changed = false;

					conversion_detail.Convert(ref params_in[i], out per_param_changed);
					if (per_param_changed)
						removed_str = true;
				}
			}
		}

		// The argument list is rebuilt only if some argument changed. For example, "Foo(a,  b)"
		// with a converted to x becomes "Foo(x, b)", so spacing is normalised only in that case.
		if (removed_str)
		{
			string arg_str = "";
			for (int i = 0; i < params_in.Length; i++)
			{
				arg_str += params_in[i];
				if (i < params_in.Length - 1)
					arg_str += ", ";
			}
			StringFunctions.Change(ref lang, open_pos + 1, within_scope.Length, arg_str);
		}
	}

	internal bool ConvertFunctionCall(ref string lang, bool is_var_args, string file_path, System.Text.StringBuilder data, List<string> path, int total_remove_chars_made, ref int conversions_made, string identifier, int number_of_chars)
	{
		// Candidates without an invoke detail are skipped, and the first one that Find locates is
		// converted.
		List<ConvertedSymbol> function_list = functions.GetItems(identifier);
		if (function_list != null)
		{
			foreach (ConvertedSymbol function in function_list)
			{
				if (function.type_id_invoke_detail == null)
					continue; // Not a callable type.

				if (Find.FindIdentifier(lang, function.name, number_of_chars, TargetScope.Global, function.is_static, function.type_identifier, function.is_generic, "", false, out string entire_found_identifier, out string args_to_convert, file_path, out int identifier_index, out int to_range, function.detail, is_var_args, _is_csharp ? SearchMode.CaseSensitive : SearchMode.CaseInsensitive))
				{
					// When the call form needs brackets but no argument text was captured, the
					// required arguments are read from the text after to_range.
					if (function.detail.required_brackets && args_to_convert.Length == 0 && function.required_param_count > 0)
						args_to_convert = GenericArgumentFunctions.GetRequiredArguments(lang, number_of_chars, to_range, function.parameter_details);

					function.type_id_invoke_detail.Convert(ref lang, entire_found_identifier, ref identifier_index, ref to_range, args_to_convert, path, total_remove_chars_made, ref conversions_made, data, null);

					return true;
				}
			}
		}
		return false;
	}

	internal bool ConvertFieldAccess(ref string lang, bool is_var_args, string file_path, System.Text.StringBuilder data, List<string> path, int total_remove_chars_made, ref int conversions_made, string identifier, int number_of_chars)
	{
		// Fields are located with the simple search and converted with empty argument text; the
		// first match wins.
		List<ConvertedSymbol> field_list = fields.GetItems(identifier);
		if (field_list != null)
		{
			foreach (ConvertedSymbol field in field_list)
			{
				if (field.type_id_invoke_detail == null)
					continue; // Not a callable type.

				if (Find.FindSimpleIdentifier(lang, field.name, number_of_chars, TargetScope.Global, field.is_static, field.type_identifier, field.is_generic, "", out string entire_found_identifier, file_path, out int identifier_index, out int to_range, is_var_args, _is_csharp ? SearchMode.CaseSensitive : SearchMode.CaseInsensitive))
				{
					field.type_id_invoke_detail.Convert(ref lang, entire_found_identifier, ref identifier_index, ref to_range, "", path, total_remove_chars_made, ref conversions_made, data, null);
					return true;
				}
			}
		}
		return false;
	}

	internal bool ConvertStaticPropertyAccess(ref string lang, bool is_var_args, string file_path, string identifier, int number_of_chars, List<string> path, int total_remove_chars_made, ref int conversions_made, ExtParams extra_params)
	{
		// A global option turns this conversion off entirely.
		if (ConversionOptions.skip_static_properties)
			return false;

		List<ConvertedSymbol> static_properties = properties.GetItems(identifier);
		if (static_properties != null)
		{
			foreach (ConvertedSymbol static_prop in static_properties)
			{
				if (Find.FindIdentifier(lang, static_prop.name, number_of_chars, TargetScope.Global, static_prop.is_static, static_prop.type_identifier, static_prop.is_generic, "", true, out string entire_found_identifier, out string args_to_convert, file_path, out int identifier_index, out int to_range, static_property_search_info, is_var_args, _is_csharp ? SearchMode.CaseSensitive : SearchMode.CaseInsensitive))
				{
					// The setter, adder and remover text of the invoke detail are joined and
					// passed as one string to the access conversion.
					string cpp_setter_and_invoker = static_prop.type_id_invoke_detail._setter + static_prop.type_id_invoke_detail._adder + static_prop.type_id_invoke_detail._remover;

					// ConvertAccess updates identifier_index, number_of_chars and to_range by
					// reference, so the qualifier and Convert steps that follow work on the
					// shifted positions.
					StaticMemberConversion.ConvertAccess(ref lang, extra_params, static_prop.name, ref identifier_index, ref number_of_chars, ref to_range, entire_found_identifier, path, ref conversions_made, extra_params.data, static_prop.is_static, cpp_setter_and_invoker);

					// A qualifier is added only when static-member qualification is on and
					// resurrected member-access info exists.
					if (Functions.qualify_static_members && ConversionOptions.resurrected_member_access_info_exists)
						QualifierFunctions.AddQualifier(ref lang, static_prop.name, number_of_chars, true, static_prop.qualifier, ref to_range);

					static_prop.type_id_invoke_detail.Convert(ref lang, entire_found_identifier, ref identifier_index, ref to_range, "", path, total_remove_chars_made, ref conversions_made, extra_params.data, null);

					return true;
				}
			}
		}
		return false;
	}

	internal bool ConvertNewDelegate(ref string lang, bool is_var_args, List<string> path, int math_bracket_index, string file_path, string identifier, int number_of_chars)
	{
		// Entries are keyed by event name, and the search is scoped to each event's owning type;
		// the first match hands the handler type's namespace and identifier to DelegateConversion.
		List<ConvertedNewOrDelegateEvent> new_delegate_events = type_events.GetItems(identifier);
		if (new_delegate_events != null)
		{
			foreach (ConvertedNewOrDelegateEvent new_delegate_event in new_delegate_events)
			{
				if (Find.FindSimpleIdentifier(lang, identifier, number_of_chars, TargetScope.Global, false, new_delegate_event.owner_type_identifier, false, "", out string entire_found_identifier, file_path, out int identifier_index, out int to_range, is_var_args, _is_csharp ? SearchMode.CaseSensitive : SearchMode.CaseInsensitive))
				{
					DelegateConversion.ConvertNewDelegate(ref lang, identifier, entire_found_identifier, path, math_bracket_index, to_range, null, null, new_delegate_event.method_type_namespace_identifier, new_delegate_event.method_type_identifier);

					return true;
				}
			}
		}

		return false;
	}
}
