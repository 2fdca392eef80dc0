/*
 * Palette loads a binary palette resource and turns it into a 49-entry color table plus two index
 * tables: 16 series indices and 28 element indices. LoadPal finds the resource bytes from a name.
 * ParseSub reads the color table, then walks the named sub-palette sections to find the requested
 * one. Parse falls back to the default palette when a name fails. Serialization stores the raw
 * arrays for user palettes, but only the name for built-in ones, which are re-parsed when loaded.
 */
using System;
using System.Drawing;
using System.Text;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Reflection;
using DravoTec.WinForms;

namespace DravoTec.WinForms.Internal
{
	public sealed class Palette : IPersistable
	{
		private const short SERIES_COLORS = 16;
		private const short ELEM_COLORS = 49;
		public const string DefaultPaletteName = "Default";
		Color [] m_sColors;
		byte [] m_sSeriesColors;
		byte [] m_sElemColors;
		string m_sName; // Name, incl. resource path if any.
		bool m_bUser; // Is this a user-defined or built-in palette?

		#region Construction
		public Palette()
		{
		}

		public Palette( string sName)
			: this()
		{
			Parse( sName);
		}
		#endregion

		#region IPersistable implementation
		void IPersistable.Serialize( bool bStoring, IPersistBase recPers)
		{
			// User palettes persist their three arrays directly, while built-in palettes persist
			// only their name and are rebuilt from resources on load.
			recPers.Serialize( "User", ref m_bUser, false);
			if( m_bUser)
			{
				m_sColors = (Color [])recPers.Serialize( "Colors", m_sColors, null, ObjFlags.Array);
				m_sSeriesColors = (byte [])recPers.Serialize( "Series", m_sSeriesColors, null, ObjFlags.Array);
				m_sElemColors = (byte [])recPers.Serialize( "Elem", m_sElemColors, null, ObjFlags.Array);
				return;
			}
			recPers.Serialize( "Name", ref m_sName);
			if( bStoring)
				return;
			// On load, the assembly and resource-manager parts of a four-part name get their
			// namespace prefix rewritten before parsing.
			m_sName = PrependAssembly( m_sName);
			Parse( m_sName);
		}
		#endregion

		#region Properties
		public string Name => m_sName;

		public Color [] Colors => m_sColors;
		#endregion

		#region Colors
		public Color GetElementColor( ElementColor elem)
		{
			// Indices below 49 select from the palette's own colors, 242 to 255 map to system
			// colors (some depend on high-contrast mode), and any other value gives black.
			byte nIndex = m_sElemColors [(int)elem];
			if( nIndex < ELEM_COLORS)
				return m_sColors [nIndex];
			switch( nIndex)
			{
				case 242:
					return ChartHelpers.FromArgbClamped( 32, SystemColors.Highlight);
				case 243:
					return SystemColors.HighlightText;
				case 244:
					return SystemColors.Highlight;
				case 245:
					return SystemColors.ActiveCaptionText;
				case 246:
					return SystemColors.ActiveCaption;
				case 247:
					return SystemColors.ControlDarkDark;
				case 248:
					return ChartHelpers.IsHighContrast() ? SystemColors.Control : SystemColors.ControlLightLight;
				case 249:
					return ChartHelpers.IsHighContrast() ? SystemColors.Control : SystemColors.ControlLight;
				case 250:
					return SystemColors.ControlText;
				case 251:
					return SystemColors.WindowText;
				case 252:
					return SystemColors.ControlDark;
				case 253:
					return SystemColors.Control;
				case 254:
					return SystemColors.Window;
				case 255:
					return Color.Transparent;
				default:
					return Color.Black;
			}
		}

		public Color GetSeriesColor( int nSeries)
		{
			if( nSeries < 0)
				return Color.Empty;
			// Series indices wrap every 16, so series 17 uses entry 1; negative series give
			// Color.Empty.
			return m_sColors [m_sSeriesColors [nSeries % SERIES_COLORS]];
		}
		#endregion

		#region CFX_PAL

		byte [] LoadPal( string sName0, out string sSubName)
		{
			var iDot = sName0.LastIndexOf( '.');
			byte [] asBytes = null;
			string sBaseName;
			if( iDot == -1)
			{
				sSubName = null;
				sBaseName = sName0;
			}
			else
			{
				sBaseName = sName0.Substring( 0, iDot);
				sSubName = sName0.Substring( iDot + 1);
			}
			var sName = sBaseName + ".pal";
			// For example, "Pastel.Light" splits into base "Pastel" and sub-palette "Light", and
			// resource "Pastel.pal" is tried first.
			asBytes = (byte [])DravoTec.WinForms.Chart.GetResourceObject( sName, true);
			if( asBytes == null)
			{
				try
				{
					// Four parts mean assembly, resource base name, resource key and sub-palette.
					// Otherwise part 0 is read as a resource file, part 1 as the key and an
					// optional part 2 as the sub-palette, and the palette is marked user-defined.
					var asFileParts = sName0.Split( '|');
					if( asFileParts.Length >= 2)
					{
						ResourceSet rs = null;
						if( asFileParts.Length == 4)
						{
							Assembly src = Assembly.Load( asFileParts [0]);
							var rm = new ResourceManager( asFileParts [1], src, null);
							rs = rm.GetResourceSet( CultureInfo.InvariantCulture, true, true);
							asBytes = (byte [])ChartHelpers.GetResourceObject( rs, asFileParts [2], true);
							sSubName = asFileParts [3];
						}
						if( asBytes == null)
						{
							sSubName = asFileParts.Length < 3 ? null : asFileParts [2];
							rs = new ResourceSet( asFileParts [0]);
							asBytes = (byte [])ChartHelpers.GetResourceObject( rs, asFileParts [1], true);
							m_bUser = true;
						}
						if( rs != null)
							rs.Close();
					}
				}
				catch( FileNotFoundException)
				{
				}
				catch( InvalidCastException)
				{
				}
			}
			return asBytes;
		}


		void Parse( string sName0)
		{
			if( sName0 == null)
				sName0 = DefaultPaletteName;
			// If the name cannot be loaded or its sub-palette is not found, the default palette is
			// parsed instead.
			if( !ParseSub( sName0))
				ParseSub( DefaultPaletteName);
		}

		bool ParseSub( string sName0)
		{
			m_sName = sName0;
			var asBytes = LoadPal( sName0, out var sSubName);
			if( asBytes == null)
				return false;
			m_sColors = new Color [ELEM_COLORS];
			int i, j;
			// Each color takes three bytes, R, G and B, so the 49 colors fill bytes 0 to 146.
			for( i = 0, j = 0; i < ELEM_COLORS; ++i)
			{
				m_sColors [i] = Color.FromArgb(
					asBytes [j], asBytes [j + 1], asBytes [j + 2]);
				j += 3;
			}
			var nLen = asBytes.Length;
			var sbProp = new StringBuilder( 20);
			for( ; ; )
			{
				sbProp.Length = 0;
				j++;
				if( j > nLen)
					return false;
				while( j < nLen)
				{
					// A name ends at a '.' that is not followed by a letter, so names may contain
					// dots before letters.
					if( ( asBytes [j] == '.') && ( ( j + 1 >= nLen) || !char.IsLetter( ( char)asBytes [j + 1])))
						break;
					sbProp.Append( ( char)asBytes [j]);
					j++;
				}
				j++;
				if( ( sSubName == null) || ( string.Compare( sbProp.ToString(), sSubName, true, CultureInfo.InvariantCulture) == 0))
					break;
				// This skips the 16 series and 28 element bytes of a non-matching section. The j++
				// at the loop top then skips one more byte before the next name. With no sub-name,
				// the first section is used.
				j += 44;
			}
			m_sSeriesColors = new byte [SERIES_COLORS];
			for( i = 0; i < SERIES_COLORS; ++i, ++j)
				m_sSeriesColors [i] = asBytes [j];
			// The element table holds 28 indices and follows directly after the 16 series indices.
			nLen = 28;
			m_sElemColors = new byte [nLen];
			for( i = 0; i != nLen; ++i, ++j)
				m_sElemColors [i] = asBytes [j];
			return true;
		}

		public void GetSubPalettes( string sName, string [] palettes, int [] pos)
		{
			byte [] asBytes = LoadPal( sName, out string sName1);
			if( asBytes == null)
				return;
			int nLen = asBytes.Length, n = ELEM_COLORS * 3;
			var s = new StringBuilder( 20);
			// pos[j] is the slot in palettes for the j-th section, and -1 leaves that section out.
			// Each stored name has the form "name.section".
			for( int j = 0; j < pos.Length; ++j)
			{
				s.Length = 0;
				n++;
				while( ( n < nLen) && ( asBytes [n] != '.'))
				{
					s.Append( ( char)asBytes [n]);
					n++;
				}
				if( pos [j] != -1)
					palettes [pos [j]] = string.Format( CultureInfo.InvariantCulture, "{0}.{1}", sName, s);
				n += 45;
			}
		}

		static string PrependAssembly( string sName)
		{
			if( sName == null)
				return null;
			var asFileParts = sName.Split( '|');
			// Only four-part names containing "DravoTec." are rewritten.
			if( ( asFileParts.Length == 4) && ( sName.IndexOf( "DravoTec.") >= 0))
			{
				asFileParts [0] = DravoTec.WinForms.SerializationHelpers.ReplaceNamespacePrefix( asFileParts [0]);
				asFileParts [1] = DravoTec.WinForms.SerializationHelpers.ReplaceNamespacePrefix( asFileParts [1]);
				sName = string.Format( CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}", asFileParts);
			}
			return sName;
		}

		internal static bool IsCustomPalette( string sName)
		{
			// The comparison is case-sensitive, so any name other than exactly "Default" counts as
			// custom.
			return sName != DefaultPaletteName;
		}
		#endregion
	}
}
