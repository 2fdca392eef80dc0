using System;

namespace DravoTec.WinForms.Internal
{
   //=03.23.2007===============================================================
   ///	<summary>
   /// Represents a Font that falls back to the Ambient Font
   /// </summary>
   //==========================================================================

   public struct AmbientFont: IDisposable
   {
      //=03.13.2007===============================================================
      ///	<summary>
      /// The Font
      /// </summary>
      //==========================================================================
      System.Drawing.Font font;

      /// <summary>
      /// Gets the Font
      /// </summary>
      /// <param name="ambient">the Ambient</param>
      public System.Drawing.Font Get(IAmbientDisplay ambient)
      {
         // Lookup order is an explicitly set font, then the ambient's font, then the library
         // default. Only the first belongs to this struct.
         if(font != null)
            return font;
         else if(ambient != null)
            return ambient.AmbientFont;
         else
            return ChartHelpers.GetDefaultFont();
      }

      /// <summary>
      /// Is the Font from the Ambient?
      /// </summary>
      public bool IsFromAmbient
      {
         get{return font == null;}
      }

      /// <summary>
      /// Sets the Font
      /// </summary>
      /// <param name="font">the Font</param>
      public void Set(System.Drawing.Font font)
      {
         // Setting a different font disposes the one held before, so a caller must not reuse a
         // font it passed in earlier. Passing the same instance again keeps it.
         if(this.font != font)
         {
            ChartHelpers.Dispose(ref this.font, false);
            this.font = font;
         }
      }

      /// <summary>
      /// Serializes the Ambient Font
      /// </summary>
      /// <param name="tagName">the Tag Name</param>
      /// <param name="pers">the Serializer</param>
      public void Serialize(string tagName, IPersistBase pers)
      {
         pers.Serialize(tagName, ref font);
      }

      /// <summary>
      /// Disposes the Font
      /// </summary>
      public void Dispose()
      {
         // Disposes only an explicitly set font, never the ambient or default one.
         ChartHelpers.Dispose(ref font, false);
      }
   }

   //=03.13.2007===============================================================
   ///	<summary>
   /// Represents a culture Ambient Value
   /// </summary>
   //==========================================================================
   public struct AmbientCulture
   {
      System.Globalization.CultureInfo culture;

      /// <summary>
      /// Gets a Value indicating wether the Culture is from the Ambient
      /// </summary>
      public bool IsFromAmbient
      {
         // Null means no culture was set, so Get falls back to the ambient culture, then the
         // current thread culture.
         get{return culture == null;}
      }

      /// <summary>
      /// Returns the Ambient Culture
      /// </summary>
      /// <param name="ambient">the Ambient</param>
      /// <returns>the Culture</returns>
      public System.Globalization.CultureInfo Get(IAmbient ambient)
      {
         if(this.culture != null)
            return culture;
         else if(ambient != null)
            return ambient.Culture;
         else
            return System.Globalization.CultureInfo.CurrentCulture;
      }

      /// <summary>
      /// Sets the Ambient Culture
      /// </summary>
      /// <param name="culture">the Culture</param>
      public void Set(System.Globalization.CultureInfo culture)
      {
         this.culture = culture;
      }

      /// <summary>
      /// Serializes the Ambient Culture
      /// </summary>
      /// <param name="tagName">the Tag Name</param>
      /// <param name="saving">true when saving, false when loading</param>
      /// <param name="pers">the Serializer</param>
      public void Serialize(string tagName, bool saving, IPersistBase pers)
      {
         // Only the culture name is stored. On load, null restores ambient fallback and any other
         // name builds a new CultureInfo. An unknown name throws.
         string name = culture == null ? null : culture.Name;
         pers.Serialize(tagName, ref name);
		 if (!saving )
            if(name == null)
            {
               culture = null;
            }
            else
            {
               culture = new System.Globalization.CultureInfo(name);
            }
      }
   }

   public sealed class AmbientUtils {
      private AmbientUtils() {
      }
      public static void SetAmbient(object obj, IAmbient ambient) {
         // Objects that do not implement the interface are ignored silently.
         IRequiresAmbient requiresAmbient = obj as IRequiresAmbient;
         if (requiresAmbient != null) {
            requiresAmbient.SetAmbient(ambient);
         }
      }
      public static void SetFrameAmbient(object obj, IFrameAmbient ambient) {
         IRequiresFrameAmbient requiresFrameAmbient = obj as IRequiresFrameAmbient;
         if (requiresFrameAmbient != null) {
            requiresFrameAmbient.SetAmbient(ambient);
         }
      }
   }
}
