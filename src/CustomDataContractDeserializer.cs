/*
 * Rebuilds an object graph from XML in the shape DataContractSerializer writes, using reflection
 * instead of the serializer. The public entry parses the text, and the root's xsi:type or element
 * name picks the type to build. Simple xsi types are returned directly; other types are created
 * with their parameterless constructor. Each child element is then matched to a public property
 * and converted by that property's type, recursing into nested classes and arrays.
 * EncodedStringWriter is a StringWriter that reports a caller-chosen Encoding.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Globalization;

public class EncodedStringWriter : StringWriter
{
	private readonly Encoding fEncoding;

	public EncodedStringWriter(StringBuilder builder, Encoding encoding) : base(builder)
	{
		fEncoding = encoding;
	}

	public EncodedStringWriter(Encoding encoding)
	{
		fEncoding = encoding;
	}

	/// <summary>
	/// StringWriter otherwise reports UTF-16, and an XmlWriter over it would write that encoding in
	/// its declaration.
	/// </summary>
	public override Encoding Encoding
	{
		get { return fEncoding; }
	}
}

public static class CustomDataContractDeserializer
{

	private static Type ResolveType( string name )
	{
		// A plain name is looked up only in the calling assembly and mscorlib, giving null when
		// not found there.
		var type = Type.GetType( name );

		// Only the service's own data contracts are built, never another type that the data names.
		if( type == null || type.Namespace != "galvato.MicrosoftOfficeAddin.DocumentBuilderApi" )
			type = Type.GetType( "galvato.MicrosoftOfficeAddin.DocumentBuilderApi." + name ); // Perhaps old style from when DataContractSerializer was first attempted

		return type;
	}

	private static object DeserializeArray( Type elementType, XmlElement element )
	{
		// Children are gathered in a typed List first and then copied into an array of the exact
		// element type.
		var list = Activator.CreateInstance( typeof( List<> ).MakeGenericType( elementType ) ) as IList;

		foreach( var ce in element.ChildNodes.OfType<XmlElement>() )
		{
			// A child like <int>42</int> becomes 42 through the invariant culture; non-primitive
			// children are resolved by their own xsi:type or name.
			var ceo = elementType == typeof( string ) ? ce.InnerText
				: elementType.IsPrimitive ? Convert.ChangeType( ce.InnerText, elementType, CultureInfo.InvariantCulture )
				: DeserializeObject( ce as XmlElement );
			list.Add( ceo );
		}

		var array = Array.CreateInstance( elementType, list.Count );
		list.CopyTo( array, 0 );
		return array;
	}

	private static void DeserializeObject( XmlNode node, PropertyInfo property, object graph )
	{
		// Text and other non-element nodes leave the property untouched.
		if( !(node is XmlElement el) )
			return;

		object o = null;

		// byte[], string and arrays must be tested before IsClass, since all three are classes
		// too.
		if( property.PropertyType == typeof( byte[] ) )
			o = Convert.FromBase64String( node.InnerText );
		else if( property.PropertyType == typeof( string ) )
			o = node.InnerText;
		else if( property.PropertyType.IsArray )
			o = DeserializeArray( property.PropertyType.GetElementType(), el );
		else if( property.PropertyType.IsClass )
			o = DeserializeObject( el, property.PropertyType );
		else if( property.PropertyType == typeof( bool ) )
			o = XmlConvert.ToBoolean( node.InnerText );
		else if( property.PropertyType == typeof( Guid ) )
			o = new Guid( node.InnerText );
		else if( property.PropertyType == typeof( DateTime ) )
			o = DateTime.Parse( node.InnerText );
		else if( (Nullable.GetUnderlyingType( property.PropertyType ) ?? property.PropertyType) is var t && (t.IsPrimitive || t == typeof( decimal )) )
			o = node.InnerText.Length == 0 && t != property.PropertyType ? null : Convert.ChangeType( node.InnerText, t, CultureInfo.InvariantCulture );
		else if( property.PropertyType.IsEnum )
		{
			// Handle flags, e.g. FlagEnum.Flag1, FlagEnum.Flag2 = "Flag1 Flag2"
			try
			{
				var items = node.InnerText.Split( ' ' );

				if( items.Length == 1 )
					o = Enum.Parse( property.PropertyType, node.InnerText, true );
				else
				{
					// "Flag1 Flag2" with Flag1 = 1 and Flag2 = 4 gives 1 | 4 = 5.
					var flags = 0;
					foreach( var item in items )
					{
						var value = Enum.Parse( property.PropertyType, item, true );
						flags |= (int)value;
					}
					o = flags;
				}
			}
			catch
			{
				// Leave null
			}
		}

		// When no branch matches or enum parsing fails, null is assigned.
		property.SetValue( graph, o, null );
	}

	private static void DeserializeObject( XmlElement element, object graph )
	{
		var graphType = graph.GetType();

		foreach( var node in element.ChildNodes.OfType<XmlElement>() )
		{
			// The lookup ignores case and uses the element's qualified name; elements with no
			// matching property are skipped.
			var property = graphType.GetProperty( node.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase );
			if( property == null )
				continue;

			DeserializeObject( node as XmlNode, property, graph );
		}
	}

	private static object DeserializeObject( XmlElement element, Type type )
	{
		var resultObject = Activator.CreateInstance( type );

		DeserializeObject( element, resultObject );

		return resultObject;
	}

	private static object DeserializeObject( XmlElement element )
	{
		// GetAttribute returns an empty string, not null, when the attribute is absent, so the
		// element name is then used.
		var type = element.GetAttribute( "type", "http://www.w3.org/2001/XMLSchema-instance" );

		if( type != null )
		{
			// Matching the suffix accepts any prefix bound to the schema namespace, such as "xs:"
			// or "i:".
			if( type.EndsWith( ":string" ) )
				return element.InnerText;
			if( type.EndsWith( ":base64Binary" ) )
				return Convert.FromBase64String( element.InnerText );
			if( type.EndsWith( ":double" ) )
				return XmlConvert.ToDouble( element.InnerText );
			if( type.EndsWith( ":boolean" ) )
				return XmlConvert.ToBoolean( element.InnerText );
			if( type.EndsWith( ":int" ) )
				return XmlConvert.ToInt32( element.InnerText );
			// Each item of an object array is resolved from its own xsi:type.
			if( type.EndsWith( ":ArrayOfanyType" ) )
				return DeserializeArray( typeof( object ), element );
		}

		if( string.IsNullOrEmpty( type ) )
			type = element.Name;

		var resolvedType = ResolveType( type );

		return DeserializeObject( element, resolvedType );
	}

	public static object DeserializeObject( string xml )
	{
		// Preserved whitespace keeps string values exact; the extra whitespace nodes are filtered
		// out by the OfType<XmlElement> loops.
		var doc = new XmlDocument() { PreserveWhitespace = true };
		doc.LoadXml( xml );
		return DeserializeObject( doc.DocumentElement );
	}
}
