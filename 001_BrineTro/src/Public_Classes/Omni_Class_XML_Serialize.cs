/*
 * Converts three result model types to XML strings and parses XML strings back into those three
 * and four further OmniModel types. Each call builds a fresh XmlSerializer for its target type, so
 * the methods share no state and can be called in any order.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using BrineTro.Models;

namespace BrineTro.Public_Classes
{
  /// <summary>
  /// Holds no fields, so one instance can serve any number of calls.
  /// </summary>
  public class Omni_Class_XML_Serialize
  {
    /// <summary>
    /// Serializes through a StringWriter, whose encoding is UTF-16, so the XML declaration in the
    /// returned string names utf-16 however the string is stored later.
    /// </summary>
    public string Endtest_XML_Serialize(Omni_Model_Endtest_Result omni_Model_Endtest_Result)
    {
      StringWriter writer = new StringWriter();
      // The serializer is built from the runtime type via GetType(), so a null argument throws
      // here before any output is written.
      XmlSerializer serializer = new XmlSerializer(omni_Model_Endtest_Result.GetType());
      serializer.Serialize(writer, omni_Model_Endtest_Result);
      return writer.ToString();
    }

    /// <summary>
    /// Same steps as the overload above, applied to the corepack result type.
    /// </summary>
    public string Endtest_XML_Serialize(Omni_Model_Endtest_Corepack_Result omni_Model_Endtest_Corepack_Result)
    {
      StringWriter writer = new StringWriter();
      XmlSerializer serializer = new XmlSerializer(omni_Model_Endtest_Corepack_Result.GetType());
      serializer.Serialize(writer, omni_Model_Endtest_Corepack_Result);
      return writer.ToString();
    }

    /// <summary>
    /// Follows the endtest overloads' name but serializes a preparation result the same way.
    /// </summary>
    public string Endtest_XML_Serialize(Omni_Model_Preparation_Result omni_Model_Preparation_Result)
    {
      StringWriter writer = new StringWriter();
      XmlSerializer serializer = new XmlSerializer(omni_Model_Preparation_Result.GetType());
      serializer.Serialize(writer, omni_Model_Preparation_Result);
      return writer.ToString();
    }

    /// <summary>
    /// Malformed XML, or a root element that does not fit the type, makes Deserialize throw
    /// InvalidOperationException, and nothing here catches it.
    /// </summary>
    public Omni_Model_Endtest_Result Endtest_XML_Deserialize(string str_Deserialize)
    {
      XmlSerializer xmlSerializer = new XmlSerializer(typeof(Omni_Model_Endtest_Result));
      return (Omni_Model_Endtest_Result)xmlSerializer.Deserialize(new StringReader(str_Deserialize));
    }

    /// <summary>
    /// Parses into the corepack result type; the input must carry that type's root element, such as
    /// the text produced by the matching serialize overload.
    /// </summary>
    public Omni_Model_Endtest_Corepack_Result Endtest_XML_Deserialize_Compact_Plus(string str_Deserialize)
    {
      XmlSerializer xmlSerializer = new XmlSerializer(typeof(Omni_Model_Endtest_Corepack_Result));
      return (Omni_Model_Endtest_Corepack_Result)xmlSerializer.Deserialize(new StringReader(str_Deserialize));
    }

    /// <summary>
    /// Reverses the preparation overload of Endtest_XML_Serialize.
    /// </summary>
    public Omni_Model_Preparation_Result Preparation_XML_Deserialize(string str_Deserialize)
    {
      XmlSerializer xmlSerializer = new XmlSerializer(typeof(Omni_Model_Preparation_Result));
      return (Omni_Model_Preparation_Result)xmlSerializer.Deserialize(new StringReader(str_Deserialize));
    }

    /// <summary>
    /// This and the three readers below differ only in their OmniModel target type; each needs XML
    /// whose root element matches that type.
    /// </summary>
    public OmniModel.VellaFen_66_AccuPack_Requirements Endtest_66_Requirements_XML_Deserialize(string str_Deserialize)
    {
      XmlSerializer xmlSerializer = new XmlSerializer(typeof(OmniModel.VellaFen_66_AccuPack_Requirements));
      return (OmniModel.VellaFen_66_AccuPack_Requirements)xmlSerializer.Deserialize(new StringReader(str_Deserialize));
    }

    public OmniModel.VellaFen_66_AccuPack_List_History Endtest_66_History_XML_Deserialize(string str_Deserialize)
    {
      XmlSerializer xmlSerializer = new XmlSerializer(typeof(OmniModel.VellaFen_66_AccuPack_List_History));
      return (OmniModel.VellaFen_66_AccuPack_List_History)xmlSerializer.Deserialize(new StringReader(str_Deserialize));
    }

    public OmniModel.VellaFen_66_AccuPack_List_Error Endtest_66_Error_XML_Deserialize(string str_Deserialize)
    {
      XmlSerializer xmlSerializer = new XmlSerializer(typeof(OmniModel.VellaFen_66_AccuPack_List_Error));
      return (OmniModel.VellaFen_66_AccuPack_List_Error)xmlSerializer.Deserialize(new StringReader(str_Deserialize));
    }

    public OmniModel.VellaFen_66_AccuPack_Long Endtest_66_Results_XML_Deserialize(string str_Deserialize)
    {
      XmlSerializer xmlSerializer = new XmlSerializer(typeof(OmniModel.VellaFen_66_AccuPack_Long));
      return (OmniModel.VellaFen_66_AccuPack_Long)xmlSerializer.Deserialize(new StringReader(str_Deserialize));
    }

  }
}
