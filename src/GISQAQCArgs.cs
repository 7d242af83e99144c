/*
 * Carries a layer-argument list, a record collection, a record limit and a versioning flag as a
 * plain serializable property bag. It does no validation, and unset fields keep their defaults of
 * null, zero and false.
 */
using System;
using System.Xml.Serialization;

namespace Welririx.GIS
{
	[Serializable()]
  public class GISQAQCArgs
	{
    private LayerArgsCollection _LayerArgsList;
    private GISRecordCollection _Records;
    private int _MaxQAQCRecords;
    private bool _EnableGISVersioning;

    /// <summary>
    /// XmlSerializer writes each element of this list as an element named Item rather than one
    /// named after its type.
    /// </summary>
    [XmlArrayItem("Item")]
    public LayerArgsCollection LayerArgsList
    {
      get
      {
        return _LayerArgsList;
      }
      set
      {
        _LayerArgsList = value;
      }
    }

    [XmlArrayItem("Item")]
    public GISRecordCollection Records
    {
      get
      {
        return _Records;
      }
      set
      {
        _Records = value;
      }
    }

    /// <summary>
    /// The value is stored as given with no range check, so zero or negative values pass through
    /// unchanged.
    /// </summary>
    public int MaxQAQCRecords
    {
      get
      {
        return _MaxQAQCRecords;
      }
      set
      {
        _MaxQAQCRecords = value;
      }
    }

    public bool EnableGISVersioning
    {
      get
      {
        return _EnableGISVersioning;
      }
      set
      {
        _EnableGISVersioning = value;
      }
    }
	}
}
