/*
 * Uses reflection to catalogue the methods, properties, fields, events, delegates and interfaces
 * of .NET types, then rewrites matching member accesses and calls found in source text. The two
 * entry points, ElvaLin_g1510 and _g1512, hand AddTypeInfo and AddMemberInfo to base-class
 * overloads as callbacks. Those callbacks fill the private dictionaries at the bottom of the
 * class, which hold per-name member lists, per-name counts split by value or reference type,
 * overload records and interface summaries. The lookup and rewrite methods (_g92, _g93, the count
 * getters, _g96, _g97, _g98 and ElvaLin_g95) only read these tables, so they find nothing until
 * the tables have been filled. The _g1504 flag selects between _g1013.CS and _g1013.CPP for every
 * match and between csLookup and cppLookup.
 */
using System;
using System.Collections.Generic;

internal class _g1896 : _g1501
{
	internal _g1896(string source) : base(source)
	{
	}
	/// <summary>
	/// Forwards to the base constructor, which reports its outcome through success.
	/// </summary>
	internal _g1896(string source, bool option, out bool success) : base(source, option, out success)
	{
	}

	internal void ElvaLin_g1510()
	{
		// Hands AddTypeInfo to the base overload of the same name as a callback; all type-level
		// registration in this class happens inside that callback.
		ElvaLin_g1510(this.AddTypeInfo);
	}

	internal void _g1512(Dictionary<string, List<_g668>> csLookup, Dictionary<string, List<_g668>> cppLookup)
	{
		// Hands AddMemberInfo to the base overload as a callback; the two lookup dictionaries are
		// used there only to decide whether an "Item" property is skipped.
		_g1512(this.AddMemberInfo, csLookup, cppLookup);
	}

	internal bool _g92(string typeName, int genericCount, out List<string> nestedTypeNames)
	{
		// Reads the level that AddTypeInfo fills with nested type names; the genericCount must
		// match the one used there (0 for non-generic classes), or no level is found.
		ElvaLin_g1880 previousLevel = ElvaLin_g1520(typeName, genericCount);
		if (previousLevel != null)
		{
			nestedTypeNames = previousLevel.ElvaLin_g1370;
			return true;
		}
		nestedTypeNames = null;
		return false;
	}

	/// <summary>
	/// Reads the same level's member list, which AddMemberInfo extends with methods and fields
	/// whose _g1488 flag is set and with static properties.
	/// </summary>
	internal bool _g93(string typeName, int genericCount, out List<_g1373> members)
	{
		ElvaLin_g1880 previousLevel = ElvaLin_g1520(typeName, genericCount);
		if (previousLevel != null)
		{
			members = previousLevel._g1369;
			return true;
		}
		members = null;
		return false;
	}

	/// <summary>
	/// Although the parameter is called methodName, it is looked up in the counts of value-type
	/// properties and fields; a name never seen gives 0.
	/// </summary>
	internal int _g1897(string methodName)
	{
		if (this.valueTypeDataMemberCounts.ContainsKey(methodName))
		{
			return this.valueTypeDataMemberCounts[methodName];
		}
		return 0;
	}

	/// <summary>
	/// Gives how many reflected properties and fields of reference type carry this name, or 0 when
	/// none do.
	/// </summary>
	internal int _g1898(string propertyName)
	{
		if (this.referenceTypeDataMemberCounts.ContainsKey(propertyName))
		{
			return this.referenceTypeDataMemberCounts[propertyName];
		}
		return 0;
	}

	/// <summary>
	/// Gives how many non-protected, non-void methods other than ToString return a value type under
	/// this name, or 0.
	/// </summary>
	internal int _g1899(string methodName)
	{
		if (this.valueTypeMethodCounts.ContainsKey(methodName))
		{
			return this.valueTypeMethodCounts[methodName];
		}
		return 0;
	}

	/// <summary>
	/// Same count for methods returning a reference type; for example, two unrelated types that
	/// each expose a public string method Describe would give 2.
	/// </summary>
	internal int ElvaLin_g1900(string methodName)
	{
		if (this.referenceTypeMethodCounts.ContainsKey(methodName))
		{
			return this.referenceTypeMethodCounts[methodName];
		}
		return 0;
	}

	internal bool _g76(string identifier)
	{
		// Answers from the interface summaries gathered in reverseInterfaces.
		return _g471._g521(identifier, this.reverseInterfaces);
	}

	internal bool _g79(string identifier, string typeName, int genericCount, string memberName, int argumentCount, List<string> argumentTypes, string context, out string result, out string resultType, bool option)
	{
		// Forwards to _g471 with false as the leading flag and the interface summaries appended.
		return _g471._g79(false, identifier, typeName, genericCount, memberName, argumentCount, argumentTypes, context, out result, out resultType, option, this.reverseInterfaces);
	}

	internal bool ElvaLin_g80(string identifier, string typeName, int genericCount, out string result, bool option)
	{
		return _g471.ElvaLin_g80(false, identifier, typeName, genericCount, out result, option, this.reverseInterfaces);
	}

	/// <summary>
	/// Sorts each reflected type into one case: enums, non-primitive value types, or interfaces and
	/// classes (classes only when skipClass is false). Primitives match none of these. The delegate
	/// check after the chain runs for every type, whichever case matched.
	/// </summary>
	private void AddTypeInfo(Type type, string typeKey, string typeName, int genericCount, bool skipClass)
	{
		if (type.IsEnum)
		{
			this._g1527(typeName, typeKey);
		}
		else if (type.IsValueType && !type.IsPrimitive)
		{
			this.ElvaLin_g1525(typeName, typeKey);
			this._g1522(type, typeKey, typeName);
		}
		else if (type.IsInterface || (type.IsClass && !skipClass))
		{
			// Structs reach _g1522 after ElvaLin_g1525, but nested types and events are only
			// collected for interfaces and classes.
			this._g1522(type, typeKey, typeName);

			if (type.IsClass)
			{
				Type[] nestedTypes = type.GetNestedTypes(System.Reflection.BindingFlags.Public);

				if (nestedTypes != null)
				{
					ElvaLin_g1880 currentLevel;
					// Generic classes are keyed by their generic count and all others by 0; _g92
					// must be called with the same count to see these names.
					if (type.IsGenericType)
					{
						currentLevel = ElvaLin_g1520(typeName, genericCount);
					}
					else
					{
						currentLevel = ElvaLin_g1520(typeName, 0);
					}

					foreach (Type nestedType in nestedTypes)
					{
						// Type.Name keeps the arity suffix, so a generic nested type is stored as,
						// for example, "Node`1".
						currentLevel.ElvaLin_g1370.Add(nestedType.Name);
					}
				}
			}

			var events = type.GetEvents();
			if (events != null && events.Length > 0)
			{
				foreach (var eventInfo in events)
				{
					string handlerTypeName;
					string handlerTypeArguments;
					string handlerTypeSuffix;
					// The handler type is split into name, type arguments and suffix; each event
					// is registered with the base through _g1518 and also filed under its name in
					// eventMembers.
					ElvaLin_g695._g717(eventInfo.EventHandlerType, out handlerTypeName, out handlerTypeArguments, out handlerTypeSuffix);
					_g1497 eventMember = new _g1497(eventInfo.Name, typeName, handlerTypeName, handlerTypeArguments);
					_g1518(eventInfo.Name, eventMember);
					_g147._g148<_g1497>(this.eventMembers, eventMember, eventInfo.Name);
				}
			}
		}

		// For types that ElvaLin_g695.ElvaLin_g715 accepts, the signature is read from the Invoke
		// method.
		if (ElvaLin_g695.ElvaLin_g715(type, typeKey))
		{
			var methodInfo = type.GetMethod("Invoke");
			if (methodInfo != null)
			{
				var paramsList = new System.Collections.Generic.List<ElvaLin_g2240>();

				var parameters = methodInfo.GetParameters();

				int minNumParams = 0;
				// Void is detected by comparing the simple type name.
				bool returns = (methodInfo.ReturnType.Name != "Void");

				int numParams = (parameters != null ? parameters.Length : 0);

				if (parameters != null)
				{
					foreach (var p in parameters)
					{
						// Unlike GetParameterList, a params array is not subtracted here, so
						// minNumParams is simply the number of non-optional parameters.
						if (p.IsOptional == false)
						{
							minNumParams++;
						}
						string identifierType;
						string typeArguments;
						string typeSuffix;
						ElvaLin_g695._g717(p.ParameterType, out identifierType, out typeArguments, out typeSuffix);
						paramsList.Add(new ElvaLin_g2240(p.Name, identifierType, typeSuffix, typeArguments, new _g912(), "", false));
					}
				}

				string paramsStr = "";
				// Builds the generic parameter text from the argument names; for arguments named
				// T1 and TResult it yields "<T1, TResult>". The check against "<" puts a comma
				// before every name except the first.
				if (genericCount > 0)
				{
					paramsStr += "<";
					var genericParams = type.GetGenericArguments();
					foreach (var param in genericParams)
					{
						if (paramsStr != "<")
						{
							paramsStr += ", ";
						}
						paramsStr += param.Name;
					}
					paramsStr += ">";
				}

				// Registers the delegate signature with the base under typeKey.
				this._g1513(typeKey, new _g1883(typeName, genericCount, returns, paramsStr, numParams, minNumParams, paramsList));
			}
		}
	}

	/// <summary>
	/// Runs three passes: methods, properties, then fields for non-interfaces. Each member that
	/// survives the filters is registered with the base. Non-protected members are also added to
	/// the name tables and counts. Interfaces additionally get a summary stored in
	/// reverseInterfaces unless skipInterfaces is set.
	/// </summary>
	private void AddMemberInfo(Type type, ElvaLin_g1880 typeLevel, string typeKey, string typeName, Type[] typeGenericArguments, int genericCount, _g1501._g1502 systemType, Dictionary<string, List<_g668>> csLookup, Dictionary<string, List<_g668>> cppLookup, bool skipInterfaces)
	{
		var methods = type.GetMethods(ElvaLin_g695._g727);
		for (int i = 0; i < methods.Length; i++)
		{
			if (ElvaLin_g695._g731(methods[i]))
			{
				continue;
			}

			// Names in _g724 are skipped, except ToString on the SystemConvert type.
			if (ElvaLin_g695._g724.Contains(methods[i].Name))
			{
				if (!(systemType == _g1501._g1502.SystemConvert && methods[i].Name == "ToString"))
				{
					continue;
				}
			}

			if (ElvaLin_g695._g718(methods[i].Name))
			{
				continue;
			}

			// Special-name methods, such as property and event accessors and operators, are left
			// to the property and event passes.
			if (methods[i].IsSpecialName)
			{
				continue;
			}

			string identifier;
			// When either _g977 check accepts the name, a leading "@" is added, and that prefixed
			// form is the key used in every table below.
			if (_g977._g989(methods[i].Name) || _g977.ElvaLin_g990(methods[i].Name))
			{
				identifier = "@" + methods[i].Name;
			}
			else
			{
				identifier = methods[i].Name;
			}

			if (systemType == _g1501._g1502.SystemMath && _g1683._g1691.Contains(identifier))
			{
				continue;
			}

			// Protected members are registered with the base but kept out of the lookup tables and
			// counts.
			var isFamily = methods[i].IsFamily;

			var returns = methods[i].ReturnType != typeof(void);

			string returnTypeName;
			string returnTypeArguments;
			string returnTypeSuffix;
			if (returns)
			{
				ElvaLin_g695._g717(methods[i].ReturnType, out returnTypeName, out returnTypeArguments, out returnTypeSuffix);
			}
			else
			{
				returnTypeName = "";
				returnTypeArguments = "";
				returnTypeSuffix = "";
			}

			var parameters = methods[i].GetParameters();
			string translatedType = this._g1524(returnTypeName);

			Type[] genericArguments = methods[i].GetGenericArguments();

			_g912 returnInfo;
			if (returns)
			{
				// Return conversion info exists only for non-void methods; void methods carry
				// null.
				returnInfo = _g918.ElvaLin_g920(typeGenericArguments, genericArguments, returnTypeName, returnTypeArguments, returnTypeSuffix);
			}
			else
			{
				returnInfo = null;
			}

			int minNumParams;
			List<bool> convertibleFlags;
			List<string> convertibleTypes;
			bool hasConvertible;
			bool hasParamArray;
			var paramsList = this.GetParameterList(parameters, genericArguments, typeGenericArguments, out minNumParams, out convertibleFlags, out convertibleTypes, out hasConvertible, out hasParamArray);

			var memberInfo = new ElvaLin_g1885(ElvaLin_g1795.Methods, identifier, returnTypeName, isFamily, methods[i].IsStatic, typeName, type.IsGenericType, genericCount, false, false, returnTypeArguments, returnTypeSuffix, translatedType, paramsList, minNumParams, returnInfo, returns, this._g1504);

			this._g1517(typeKey, memberInfo, methods[i].IsAbstract);

			if (!isFamily)
			{
				// ToString is left out of _g1514 and the method counts, yet a non-void ToString
				// still reaches methodMembers below.
				if (returns && identifier != "ToString")
				{
					this._g1514(memberInfo);
					if (methods[i].ReturnType.IsValueType)
					{
						if (valueTypeMethodCounts.ContainsKey(identifier))
						{
							valueTypeMethodCounts[identifier] = valueTypeMethodCounts[identifier] + 1;
						}
						else
						{
							valueTypeMethodCounts.Add(identifier, 1);
						}
					}
					else
					{
						if (referenceTypeMethodCounts.ContainsKey(identifier))
						{
							referenceTypeMethodCounts[identifier] = referenceTypeMethodCounts[identifier] + 1;
						}
						else
						{
							referenceTypeMethodCounts.Add(identifier, 1);
						}
					}
				}

				// _g1891 is passed both as a has-parameters flag (greater than 0) and as the count
				// itself.
				if (memberInfo._g1488)
				{
					typeLevel._g1369.Add(new _g1373(identifier, false, false, returns, memberInfo._g1891 > 0, memberInfo._g1891, minNumParams, false, returnTypeSuffix.Length > 0));
				}

				bool isArray;
				if (returns)
				{
					var returnType = methods[i].ReturnType;
					isArray = returnType.IsArray;
					// Only non-void methods go into methodMembers, so _g97 can never match a void
					// method.
					_g147._g148<ElvaLin_g1885>(this.methodMembers, memberInfo, identifier);
				}
				else
				{
					isArray = false;
				}

				if (parameters.Length > 0)
				{
					// Any exception in the overload analysis is swallowed, and the method is
					// simply not recorded in overloadedFunctions; a continue inside the try moves
					// on to the next method.
					try
					{
						if (hasConvertible)
						{
							// SystemConvert methods that pass the ElvaLin_g1405 test against "To"
							// are kept out of overloadedFunctions.
							if (systemType == _g1501._g1502.SystemConvert && _g1401.ElvaLin_g1405(identifier, "To"))
							{
								continue;
							}

							bool ambiguous = false;
							bool hasGenericParameter = false;
							// Compares this method with every other method of the same name and
							// the same parameter count, index by index, but only at positions
							// where this method's parameter is convertible. For example, if this
							// method has convertible type "X" at index 0 and the other overload's
							// parameter there is not convertible (type ""), the strings differ and
							// the call is marked ambiguous.
							for (int j = 0; j < methods.Length; j++)
							{
								if (j == i)
								{
									continue;
								}
								if (ElvaLin_g695._g731(methods[j]))
								{
									continue;
								}

								if (methods[j].Name == methods[i].Name)
								{
									var otherParams = methods[j].GetParameters();
									if (otherParams.Length == parameters.Length)
									{
										Type[] otherGenericArguments = methods[j].GetGenericArguments();

										int otherMinNumParams;
										List<bool> otherConvertibleFlags;
										List<string> otherConvertibleTypes;
										bool otherHasConvertible;
										bool otherHasParamArray;
										var otherParamsList = GetParameterList(otherParams, otherGenericArguments, typeGenericArguments, out otherMinNumParams, out otherConvertibleFlags, out otherConvertibleTypes, out otherHasConvertible, out otherHasParamArray);

										for (int k = 0; k < parameters.Length; k++)
										{
											if (convertibleFlags[k])
											{
												// A generic parameter in the other overload at a
												// convertible position stops the comparison, and the
												// method is then left out of overloadedFunctions.
												if (otherParams[k].ParameterType.IsGenericParameter)
												{
													hasGenericParameter = true;
													break;
												}

												var converter = paramsList[k]._g2244();
												var otherConverter = otherParamsList[k]._g2244();

												if (converter != null && otherConverter != null && converter._g2173 != otherConverter._g2173)
												{
													ambiguous = true;
												}
												else if (convertibleTypes[k] != otherConvertibleTypes[k])
												{
													ambiguous = true;
													var ownConverter = paramsList[k]._g2244();
													// When this parameter's converter has _g2212 set,
													// the other overload's type is offered as an
													// alternative, provided _g1683._g1699 accepts it.
													if (ownConverter != null && ownConverter._g2212)
													{
														_g1679 alternativeType = _g1683._g1724(otherConvertibleTypes[k]);
														if (_g1683._g1699(alternativeType))
														{
															paramsList[k]._g2242.Add(alternativeType);
														}
													}
												}
											}
										}

										if (hasGenericParameter)
										{
											break;
										}
									}
								}
							}

							// Only methods without a generic-parameter clash are recorded, along
							// with whether any overload made them ambiguous.
							if (!hasGenericParameter)
							{
								_g1483 funcInfo = new _g1483(identifier, typeKey, typeName, type.IsGenericType, returns, methods[i].IsStatic, isArray, parameters.Length, minNumParams, paramsList, ambiguous, hasParamArray);
								_g147._g148<_g1483>(this.overloadedFunctions, funcInfo, identifier);
							}
						}
					}
					catch
					{
					}
				}
			}
		} // for

		// "Item" is skipped only when the lookup for the active language (_g1504 picks csLookup,
		// otherwise cppLookup) contains this type name; "ItemOf" is skipped when _g736 accepts the
		// type name.
		bool skipItem = (_g1504 && csLookup.ContainsKey(typeName)) || (!this._g1504 && cppLookup.ContainsKey(typeName));
		bool skipItemOf = ElvaLin_g695._g736(typeName);

		var properties = type.GetProperties(ElvaLin_g695._g727);
		for (int i = 0; i < properties.Length; i++)
		{
			if (skipItem && (properties[i].Name == "Item"))
			{
				continue;
			}

			if (skipItemOf && (properties[i].Name == "ItemOf"))
			{
				continue;
			}

			// The _g718 name filter applies to properties and fields only when _g1504 is false,
			// whereas methods are always filtered by it.
			if (!this._g1504)
			{
				if (ElvaLin_g695._g718(properties[i].Name))
				{
					continue;
				}
			}

			// A property is dropped entirely when _g726 yields no getter; its static and protected
			// flags come from that getter.
			var getMethodInfo = ElvaLin_g695._g726(properties[i]);
			if (getMethodInfo == null)
			{
				continue;
			}

			string identifier;
			if (_g977._g989(properties[i].Name) || _g977.ElvaLin_g990(properties[i].Name))
			{
				identifier = "@" + properties[i].Name;
			}
			else
			{
				identifier = properties[i].Name;
			}

			var isStatic = getMethodInfo.IsStatic;

			var isFamily = getMethodInfo.IsFamily;

			string typeSuffix = "";

			string identifierType;
			string typeArguments;
			ElvaLin_g695._g717(properties[i].PropertyType, out identifierType, out typeArguments, out typeSuffix);

			string translatedType = this._g1524(identifierType);

			// A property typed with a type parameter records its position; the second type
			// parameter gives 1, and anything else gives -1.
			int primitiveTranslation = properties[i].PropertyType.IsGenericParameter ? properties[i].PropertyType.GenericParameterPosition : -1;

			var memberInfo = new ElvaLin_g1885(ElvaLin_g1795.Properties, identifier, identifierType, isFamily, isStatic, typeName, type.IsGenericType, genericCount, properties[i].CanRead, properties[i].CanWrite, typeArguments, typeSuffix, translatedType, null, 0, new _g912(primitiveTranslation, -1), false, this._g1504);

			this._g1516(typeKey, memberInfo, getMethodInfo.IsAbstract);

			if (!isFamily)
			{
				this._g1514(memberInfo);

				// Only static properties go into the level's member list; methods and fields are
				// added there by their _g1488 flag instead.
				if (isStatic)
				{
					typeLevel._g1369.Add(new _g1373(identifier, false, true, false, false, 0, 0, false, typeSuffix.Length > 0));
				}

				// Properties of the SystemString type are still registered and counted but never
				// put into propertyMembers, so _g96 cannot rewrite them.
				if (systemType != _g1501._g1502.SystemString)
				{
					_g147._g148<ElvaLin_g1885>(this.propertyMembers, memberInfo, identifier);
				}

				// Counts are split by the property's own type, not by the declaring type.
				if (properties[i].PropertyType.IsValueType)
				{
					if (valueTypeDataMemberCounts.ContainsKey(identifier))
					{
						valueTypeDataMemberCounts[identifier] = valueTypeDataMemberCounts[identifier] + 1;
					}
					else
					{
						valueTypeDataMemberCounts.Add(identifier, 1);
					}
				}
				else
				{
					if (this.referenceTypeDataMemberCounts.ContainsKey(identifier))
					{
						this.referenceTypeDataMemberCounts[identifier] = this.referenceTypeDataMemberCounts[identifier] + 1;
					}
					else
					{
						this.referenceTypeDataMemberCounts.Add(identifier, 1);
					}
				}
			}
		}

		// Fields are read only for non-interfaces.
		if (type.IsInterface == false)
		{
			var fields = type.GetFields(ElvaLin_g695._g727);
			foreach (var field in fields)
			{
				if (field.IsSpecialName)
				{
					continue;
				}

				if (ElvaLin_g695._g732(field))
				{
					continue;
				}

				if (!this._g1504)
				{
					if (ElvaLin_g695._g718(field.Name))
					{
						continue;
					}
				}

				string identifier;
				if (_g977._g989(field.Name) || _g977.ElvaLin_g990(field.Name))
				{
					identifier = "@" + field.Name;
				}
				else
				{
					identifier = field.Name;
				}
				// Fields are counted before the protected check, so protected fields raise the
				// counts, unlike protected properties and methods.
				if (field.FieldType.IsValueType)
				{
					if (valueTypeDataMemberCounts.ContainsKey(identifier))
					{
						valueTypeDataMemberCounts[identifier] = valueTypeDataMemberCounts[identifier] + 1;
					}
					else
					{
						valueTypeDataMemberCounts.Add(identifier, 1);
					}
				}
				else
				{
					if (this.referenceTypeDataMemberCounts.ContainsKey(identifier))
					{
						this.referenceTypeDataMemberCounts[identifier] = this.referenceTypeDataMemberCounts[identifier] + 1;
					}
					else
					{
						this.referenceTypeDataMemberCounts.Add(identifier, 1);
					}
				}

				string typeSuffix = "";

				string identifierType;
				string typeArguments;
				ElvaLin_g695._g717(field.FieldType, out identifierType, out typeArguments, out typeSuffix);

				var isFamily = field.IsFamily;

				string translatedType = this._g1524(identifierType);

				int primitiveTranslation = field.FieldType.IsGenericParameter ? field.FieldType.GenericParameterPosition : -1;

				var memberInfo = new ElvaLin_g1885(ElvaLin_g1795.Fields, identifier, identifierType, isFamily, field.IsStatic, typeName, type.IsGenericType, genericCount, false, false, typeArguments, typeSuffix, translatedType, null, 0, new _g912(primitiveTranslation, -1), false, this._g1504);

				// Fields are registered with the base without an abstract flag, unlike methods and
				// properties.
				this.ElvaLin_g1515(typeKey, memberInfo);

				if (!isFamily)
				{
					this._g1514(memberInfo);

					if (memberInfo._g1488)
					{
						typeLevel._g1369.Add(new _g1373(identifier, true, false, false, false, 0, 0, false, typeSuffix.Length > 0));
					}

					// As with properties, SystemString fields stay out of fieldMembers.
					if (systemType != _g1501._g1502.SystemString)
					{
						_g147._g148<ElvaLin_g1885>(this.fieldMembers, memberInfo, identifier);
					}

				}
			}
		}

		// Builds one summary per interface: its base interfaces (name, translated type arguments
		// and argument count), event names, method signatures and property types.
		if (type.IsInterface && skipInterfaces == false)
		{
			var interfaces = type.GetInterfaces();

			var reverseInterfacesStructList = new System.Collections.Generic.List<_g2231>();

			for (int i = 0; i < interfaces.Length; i++)
			{
				string identifierType;
				string typeArguments;
				string typeSuffix;
				ElvaLin_g695._g717(interfaces[i], out identifierType, out typeArguments, out typeSuffix);

				string translatedArguments;
				if (typeArguments.Length > 0)
				{
					translatedArguments = _g918.ElvaLin_g935(typeArguments);
				}
				else
				{
					translatedArguments = "";
				}

				string baseName;
				// Generic base interfaces are reduced by _g714 to a base name, and their arguments
				// are stored separately.
				if (interfaces[i].IsGenericType)
				{
					baseName = ElvaLin_g695._g714(identifierType);
				}
				else
				{
					baseName = identifierType;
				}

				int argumentCount = _g918._g928(typeArguments);

				reverseInterfacesStructList.Add(new _g2231(baseName, translatedArguments, argumentCount));
			}

			var reverseInterface = new _g2234(typeKey, typeName, reverseInterfacesStructList, genericCount);

			var interfaceEvents = type.GetEvents(ElvaLin_g695._g727);
			for (int i = 0; i < interfaceEvents.Length; i++)
			{
				reverseInterface._g2238(interfaceEvents[i].Name);
			}

			var interfaceMethods = type.GetMethods(ElvaLin_g695._g727);
			for (int i = 0; i < interfaceMethods.Length; i++)
			{
				if (ElvaLin_g695._g731(interfaceMethods[i]))
				{
					continue;
				}

				if (interfaceMethods[i].IsSpecialName)
				{
					continue;
				}

				string identifier;
				if (_g977._g989(interfaceMethods[i].Name) || _g977.ElvaLin_g990(interfaceMethods[i].Name))
				{
					identifier = "@" + interfaceMethods[i].Name;
				}
				else
				{
					identifier = interfaceMethods[i].Name;
				}

				// Stays null for methods without parameters, so such methods are recorded with
				// count 0 and no type list.
				List<string> parameterTypes = null;

				int parameterCount;
				var parameters = interfaceMethods[i].GetParameters();
				if (parameters == null)
				{
					parameterCount = 0;
				}
				else
				{
					var genericArguments = interfaceMethods[i].GetGenericArguments();

					parameterCount = parameters.Length;
					for (int j = 0; j < parameters.Length; j++)
					{
						string identifierType;
						string typeArguments;
						string typeSuffix;
						ElvaLin_g695._g717(parameters[j].ParameterType, out identifierType, out typeArguments, out typeSuffix);

						bool found = _g918._g923(parameters[j], identifierType, typeArguments, typeSuffix, genericArguments, typeGenericArguments, out int arrayDimension, out int collectionDimension, out int nestedArrayDimension, out int pairDimension);

						int typeArray = -1;
						int typeCollection = -1;
						// The first dimension above -1 wins, checked in the order array,
						// collection, nested array, pair; array kinds go to typeArray and
						// collection kinds to typeCollection.
						if (found)
						{
							if (arrayDimension > -1)
							{
								typeArray = arrayDimension;
							}
							else if (collectionDimension > -1)
							{
								typeCollection = collectionDimension;
							}
							else if (nestedArrayDimension > -1)
							{
								typeArray = nestedArrayDimension;
							}
							else if (pairDimension > -1)
							{
								typeCollection = pairDimension;
							}
						}

						if (parameterTypes == null)
						{
							parameterTypes = new System.Collections.Generic.List<string>();
						}

						parameterTypes.Add(_g471._g518(identifierType, typeArguments, typeSuffix, found, typeArray, typeCollection));
					}
				}

				string identifierType2;

				// A return type that is a type parameter becomes "T" plus its position, so the
				// second type parameter is "T1". Otherwise the arity digits are cut after the
				// backtick, so "IList`1" becomes "IList`". A name ending in a backtick is kept as
				// it is, and void appears as "Void".
				if (interfaceMethods[i].ReturnType.IsGenericParameter)
				{
					identifierType2 = "T" + interfaceMethods[i].ReturnType.GenericParameterPosition;
				}
				else
				{
					string returnTypeName = interfaceMethods[i].ReturnType.Name;
					int postfix = returnTypeName.IndexOf('`');
					if (postfix > -1 && postfix != returnTypeName.Length - 1)
					{
						returnTypeName = returnTypeName.Substring(0, postfix).Trim() + "`";
					}
					identifierType2 = returnTypeName;
				}

				reverseInterface._g2239(identifier, parameterCount, parameterTypes, identifierType2);
			} // for

			var interfaceProperties = type.GetProperties(ElvaLin_g695._g727);
			for (int i = 0; i < interfaceProperties.Length; i++)
			{
				string identifierType;
				if (interfaceProperties[i].PropertyType.IsGenericParameter)
				{
					identifierType = "T" + interfaceProperties[i].PropertyType.GenericParameterPosition;
				}
				else
				{
					string propertyTypeName = interfaceProperties[i].PropertyType.Name;
					int postfix = propertyTypeName.IndexOf('`');
					if (postfix > -1 && postfix != propertyTypeName.Length - 1)
					{
						propertyTypeName = propertyTypeName.Substring(0, postfix).Trim() + "`";
					}
					identifierType = propertyTypeName;
				}
				// Properties are stored as zero-parameter entries with no type list; unlike method
				// names, their names are not "@"-prefixed.
				reverseInterface._g2239(interfaceProperties[i].Name, 0, null, identifierType);
			}

			// Repeated calls for the same typeKey append further summaries to the existing list
			// instead of replacing it.
			if (!this.reverseInterfaces.ContainsKey(typeKey))
			{
				this.reverseInterfaces.Add(typeKey, new System.Collections.Generic.List<_g2234>());
			}
			this.reverseInterfaces[typeKey].Add(reverseInterface);
		}
	}

	/// <summary>
	/// Builds the parameter descriptions together with two lists aligned with them by index:
	/// convertible flags and convertible type text. It returns null and null lists when parameters
	/// is null.
	/// </summary>
	private List<ElvaLin_g2240> GetParameterList(System.Reflection.ParameterInfo[] parameters, Type[] methodGenericArguments, Type[] typeGenericArguments, out int minNumParams, out List<bool> convertibleFlags, out List<string> convertibleTypes, out bool hasConvertible, out bool hasParamArray)
	{
		minNumParams = 0;
		if (parameters == null)
		{
			convertibleFlags = null;
			convertibleTypes = null;
			hasConvertible = false;
			hasParamArray = false;
			return null;
		}

		convertibleFlags = new List<bool>();
		convertibleTypes = new List<string>();
		hasConvertible = false;
		hasParamArray = false;

		var result = new List<ElvaLin_g2240>();

		foreach (System.Reflection.ParameterInfo p in parameters)
		{
			if (p.IsOptional == false)
			{
				minNumParams++;
			}
			string identifierType;
			string typeArguments;
			string typeSuffix;
			// The parameter type is split into name, arguments and suffix, and _g918._g923 turns
			// it into the four dimension values stored in _g912.
			ElvaLin_g695._g717(p.ParameterType, out identifierType, out typeArguments, out typeSuffix);

			_g918._g923(p, identifierType, typeArguments, typeSuffix, methodGenericArguments, typeGenericArguments, out int arrayDimension, out int collectionDimension, out int nestedArrayDimension, out int pairDimension);
			var types = new _g912(arrayDimension, collectionDimension, nestedArrayDimension, pairDimension);

			bool isByRef;
			bool isOut;
			ElvaLin_g695._g742(p, out isByRef, out isOut);
			string defaultValue;
			if (p.IsOptional)
			{
				defaultValue = ElvaLin_g695._g721(p);
			}
			else
			{
				defaultValue = "";
			}

			bool isParamArray = false; // true if paramarray
			foreach (System.Attribute attr in p.GetCustomAttributes(true))
			{
				if (attr is System.ParamArrayAttribute)
				{
					isParamArray = true;
					hasParamArray = true;
					// A params array counts as non-optional, so one is taken off. For (string
					// format, params object[] args), minNumParams ends at 1.
					minNumParams = minNumParams - 1;
					break;
				}
			}

			var parameterInfo = new ElvaLin_g2240(p.Name, identifierType, typeSuffix, typeArguments, types, defaultValue, isParamArray);

			bool convertible = parameterInfo._g2247;
			string convertibleType;
			if (convertible)
			{
				// The type text is the identifier type followed by its suffix; non-convertible
				// parameters get "" so that the comparisons in AddMemberInfo see a difference.
				convertibleType = identifierType + typeSuffix;
				hasConvertible = true;
			}
			else
			{
				convertibleType = "";
			}

			convertibleFlags.Add(convertible);
			convertibleTypes.Add(convertibleType);

			result.Add(parameterInfo);
		}

		return result;
	}

	/// <summary>
	/// Tries each overload recorded under functionName in list order. The first one that matches
	/// with non-empty text and is accepted by AdjustArguments ends the search with true.
	/// </summary>
	internal bool _g98(ref string code, bool option, string context, string functionName, int position, _g2009 state, System.Text.StringBuilder output, List<string> lines, int lineIndex)
	{
		List<_g1483> candidates;
		if (this.overloadedFunctions.TryGetValue(functionName, out candidates))
		{
			foreach (var function in candidates)
			{
				int start;
				int end;
				string matchedText;
				string argumentText;
				var matched = _g1014.ElvaLin_g1015(code, function._g1484, position, _g1796.Global, function._g1488, function._g1486, function._g1487, "", false, out matchedText, out argumentText, context, out start, out end, function._g1493, option, (this._g1504 ? _g1013.CS : _g1013.CPP));
				if (matched && (matchedText.Length != 0))
				{
					if (this.AdjustArguments(ref code, position, function._g1484, matchedText, function, state, output, lines, lineIndex))
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Rewrites the arguments of a matched call in place. It returns false only when the open
	/// parenthesis is not found, when a type check on an ambiguous overload fails, or when the call
	/// cannot be found again after a declaration was inserted. In every other case it returns true,
	/// even if nothing changed, which stops _g98 from trying further overloads.
	/// </summary>
	private bool AdjustArguments(ref string code, int position, string functionName, string matchedText, _g1483 function, _g2009 state, System.Text.StringBuilder output, List<string> lines, int lineIndex)
	{
		string callPrefix;
		int openParenIndex = _g1613._g1622(code, position, functionName, out callPrefix);
		if (openParenIndex == -1)
		{
			return false;
		}

		string originalCode = code;

		string argumentsText = _g122._g123(code, openParenIndex, _g121.Round);

		// The argument text is split on commas by ElvaLin_g1410._g1448 and each piece is trimmed.
		var arguments = ElvaLin_g1410._g1448(argumentsText, ',');

		for (int i = 0; i < arguments.Length; i++)
		{
			arguments[i] = arguments[i].Trim();
		}

		bool changed = false;
		if (argumentsText.Length > 0)
		{
			bool countMatches;
			// With _g672 set only the lower bound applies. Otherwise both bounds do: with _g1489 =
			// 3 and ElvaLin_g1490 = 1, one to three arguments are accepted.
			if (function._g672)
			{
				countMatches = (arguments.Length >= function.ElvaLin_g1490);
			}
			else
			{
				countMatches = (arguments.Length <= function._g1489 && arguments.Length >= function.ElvaLin_g1490);
			}

			if (countMatches && function._g1491 != null)
			{
				if (function._g1492)
				{
					for (int i = 0; i < arguments.Length; i++)
					{
						if (function._g672 && i >= function._g1491.Count)
						{
							break;
						}

						// For ambiguous overloads, every non-empty argument must pass
						// _g1683._g1732 against its parameter; on failure false lets _g98 try the
						// next candidate.
						if (arguments[i].Length > 0 && !_g1683._g1732(arguments[i], function._g1491[i]))
						{
							code = originalCode;
							return false;
						}
					}
				}

				for (int i = 0; i < arguments.Length; i++)
				{
					string argument = arguments[i].Trim();

					// Only when output is given: an argument of three space-separated parts that
					// starts with the _g2083.ElvaLin_g2130 keyword is reduced to keyword plus
					// name, and a separate declaration of the type and name is inserted through
					// _g1613._g1666.
					if (output != null && _g1401.ElvaLin_g1405(argument, _g2083.ElvaLin_g2130 + " "))
					{
						string[] parts = ElvaLin_g1410._g1448(argument, ' ');

						if (parts.Length == 3)
						{
							changed = true;
							string declaredType = parts[1].Trim();

							if (declaredType == "var")
							{
								// A declared type of "var" is replaced with the parameter's type
								// pieces joined together.
								declaredType = function._g1491[i].ElvaLin_g2165 + function._g1491[i].ElvaLin_g1500 + function._g1491[i]._g1798;
							}
							string variableName = parts[2].Trim();

							argument = _g2083.ElvaLin_g2130 + " " + variableName;

							arguments[i] = argument;

							_g1609 parserData = _g1613.ElvaLin_g1665(code, state);

							bool inserted = false;

							string statement = declaredType + " " + variableName + ";";
							_g1613._g1666(ref code, parserData, output, statement, lines, lineIndex, ref inserted, "");
							if (inserted)
							{
								// Inserting the declaration shifts the text, so the call is found
								// again after the old name position, and the parenthesis and
								// argument text are recomputed so that the final splice covers the
								// current text.
								position = ElvaLin_g1410._g1451(code, functionName, position + functionName.Length, false, true);
								if (position == -1)
								{
									return false;
								}

								string newCallPrefix;
								openParenIndex = _g1613._g1622(code, position, functionName, out newCallPrefix);

								argumentsText = _g122._g123(code, openParenIndex, _g121.Round);
							}
						}
					}
				} // for

				for (int i = 0; i < arguments.Length; i++)
				{
					if (function._g672)
					{
						bool passesArray = false;
						// A single trailing argument in the params position whose text
						// _g1683._g103 reads with a non-empty array part is passed through
						// unconverted.
						if ((i == function.ElvaLin_g1490 && (i == arguments.Length - 1) && _g1683._g103(arguments[i], true, out string typePart, out string namePart, out string arrayPart, false)) && arrayPart.Length > 0)
						{
							passesArray = true;
						}

						if (i >= function.ElvaLin_g1490)
						{
							if (passesArray)
							{
								continue;
							}

							// Arguments in or after the params position are converted as elements,
							// using the converter built from that parameter's type pieces.
							var elementConverter = new _g2208(function._g1491[function.ElvaLin_g1490].ElvaLin_g2165, function._g1491[function.ElvaLin_g1490].ElvaLin_g1500, "");

							if (elementConverter._g2214(ref arguments[i], false))
							{
								changed = true;
							}

							continue;
						}
					}

					if (function._g1491[i]._g2247)
					{
						// Other convertible parameters use the converter that ElvaLin_g2245 builds
						// from the matched text and the call prefix.
						var converter = function._g1491[i].ElvaLin_g2245(matchedText, callPrefix);

						if (converter != null && converter._g2214(ref arguments[i], false))
						{
							changed = true;
						}
					}
				} // for
			}
		}

		if (changed)
		{
			// The arguments are rejoined with ", ", so original spacing such as "a,b" becomes "a,
			// b". The splice replaces exactly the old argument text after the parenthesis.
			string newArguments = "";
			for (int i = 0; i < arguments.Length; i++)
			{
				newArguments += arguments[i];
				if (i < arguments.Length - 1)
				{
					newArguments += ", ";
				}
			}
			ElvaLin_g1410.ElvaLin_g1440(ref code, openParenIndex + 1, argumentsText.Length, newArguments);
		}

		return true;
	}

	/// <summary>
	/// Tries the non-void methods recorded under methodName in list order and rewrites the first
	/// match through its ElvaLin_g1895 entry.
	/// </summary>
	internal bool _g97(ref string code, bool option, string context, System.Text.StringBuilder output, List<string> lines, int lineIndex, ref int offset, string methodName, int position)
	{
		List<ElvaLin_g1885> candidates;
		if (this.methodMembers.TryGetValue(methodName, out candidates))
		{
			foreach (var member in candidates)
			{
				int start;
				int end;
				string matchedText;
				string argumentText;
				var matched = _g1014.ElvaLin_g1015(code, member._g669, position, _g1796.Global, member._g1488, member._g1498, member._g1487, "", false, out matchedText, out argumentText, context, out start, out end, member._g1493, option, (this._g1504 ? _g1013.CS : _g1013.CPP));
				if (matched)
				{
					// When _g1493._g1007 is set and the matcher returned no argument text for a
					// method that takes parameters, the arguments are read from the code by
					// _g918._g921.
					if (member._g1493._g1007 && argumentText.Length == 0 && member._g1891 > 0)
					{
						argumentText = _g918._g921(code, position, end, member._g1491);
					}
					member.ElvaLin_g1895._g2207(ref code, matchedText, ref start, ref end, argumentText, lines, lineIndex, ref offset, output, null);
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Same as _g97 for fields: the match carries no arguments, so an empty argument string is
	/// passed to the rewrite.
	/// </summary>
	internal bool ElvaLin_g95(ref string code, bool option, string context, System.Text.StringBuilder output, List<string> lines, int lineIndex, ref int offset, string fieldName, int position)
	{
		List<ElvaLin_g1885> candidates;
		if (this.fieldMembers.TryGetValue(fieldName, out candidates))
		{
			foreach (var member in candidates)
			{
				int start;
				int end;
				string matchedText;
				var matched = _g1014._g1016(code, member._g669, position, _g1796.Global, member._g1488, member._g1498, member._g1487, "", out matchedText, context, out start, out end, option, (this._g1504 ? _g1013.CS : _g1013.CPP));
				if (matched)
				{
					member.ElvaLin_g1895._g2207(ref code, matchedText, ref start, ref end, "", lines, lineIndex, ref offset, output, null);
					return true;
				}
			}
		}

		return false;
	}

	internal bool _g96(ref string code, bool option, string context, string propertyName, int position, List<string> lines, int lineIndex, ref int offset, _g2009 state)
	{
		// While _g314._g359 is set, property rewriting is turned off entirely.
		if (_g314._g359)
		{
			return false;
		}

		List<ElvaLin_g1885> candidates;
		if (this.propertyMembers.TryGetValue(propertyName, out candidates))
		{
			foreach (var member in candidates)
			{
				int start;
				int end;
				string matchedText;
				string argumentText;
				// Unlike methods and fields, every property match uses the shared
				// propertyMatchOptions and passes true where the others pass false.
				var matched = _g1014.ElvaLin_g1015(code, member._g669, position, _g1796.Global, member._g1488, member._g1498, member._g1487, "", true, out matchedText, out argumentText, context, out start, out end, this.propertyMatchOptions, option, (this._g1504 ? _g1013.CS : _g1013.CPP));

				if (matched)
				{
					// The property's full type text is joined from the three ElvaLin_g1895 parts
					// and handed to _g1113._g1121 before the rewrite.
					string memberType = member.ElvaLin_g1895.ElvaLin_g2165 + member.ElvaLin_g1895._g2167 + member.ElvaLin_g1895._g1798;

					_g1113._g1121(ref code, state, member._g669, ref start, ref position, ref end, matchedText, lines, ref offset, state._g2012, member._g1488, memberType);

					// The extra ElvaLin_g1135 step runs only when both ElvaLin_g370._g377 and
					// _g314._g329 are set.
					if (ElvaLin_g370._g377 && _g314._g329)
					{
						_g1126.ElvaLin_g1135(ref code, member._g669, position, true, member.ElvaLin_g1890, ref end);
					}

					// The rewrite writes to state._g2012 rather than to a caller-supplied builder.
					member.ElvaLin_g1895._g2207(ref code, matchedText, ref start, ref end, "", lines, lineIndex, ref offset, state._g2012, null);
					return true;
				}
			}
		}
		return false;
	}

	private Dictionary<string, List<ElvaLin_g1885>> fieldMembers = new Dictionary<string, List<ElvaLin_g1885>>(); // fields

	private Dictionary<string, List<ElvaLin_g1885>> propertyMembers = new Dictionary<string, List<ElvaLin_g1885>>(); // properties
	private Dictionary<string, List<ElvaLin_g1885>> methodMembers = new Dictionary<string, List<ElvaLin_g1885>>(); // methods

	private Dictionary<string, int> valueTypeDataMemberCounts = new Dictionary<string, int>(); // value-type properties and fields, counted by name
	private Dictionary<string, int> referenceTypeDataMemberCounts = new Dictionary<string, int>(); // reference-type properties and fields, counted by name
	private Dictionary<string, int> valueTypeMethodCounts = new Dictionary<string, int>(); // value-type-returning methods, counted by name
	private Dictionary<string, int> referenceTypeMethodCounts = new Dictionary<string, int>(); // reference-type-returning methods, counted by name

	private Dictionary<string, List<_g1497>> eventMembers = new Dictionary<string, List<_g1497>>(); // events

	/// <summary>
	/// Interface summaries keyed by typeKey, filled by AddMemberInfo and read by _g76, _g79 and
	/// ElvaLin_g80.
	/// </summary>
	private Dictionary<string, List<_g2234>> reverseInterfaces = new Dictionary<string, List<_g2234>>();

	private Dictionary<string, List<_g1483>> overloadedFunctions = new Dictionary<string, List<_g1483>>(); // functions whose arguments may need conversion

	/// <summary>
	/// One options instance shared by every property match in _g96, in place of each member's own
	/// _g1493.
	/// </summary>
	private _g1006 propertyMatchOptions = new _g1006(false, false, true, false, 0, 0, false);

}
