using System;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.MetaDataPlus
{
   /// <summary>
   /// Provides a base class for meta events related to MetaClassBase
   /// </summary>
   public class MetaDataEventArgs : EventArgs
   {
      /// <exclude/>
      public MetaDataEventArgs(MetaClass mc, MetaField mf)
      {
          // Neither argument is null-checked; the broadcaster reads MetaClass.Name and
          // MetaField.Name, and MetaFieldUpdated reads only MetaField.
          MetaClass = mc;
          MetaField = mf;
      }
  
      /// <summary>
      /// Returns the MetaClass.
      /// </summary>
      public MetaClass MetaClass
      {
         get;
          }

      /// <summary>
      /// Returns the MetaField.
      /// </summary>
      public MetaField MetaField
      {
         get;
          }
   }
}
