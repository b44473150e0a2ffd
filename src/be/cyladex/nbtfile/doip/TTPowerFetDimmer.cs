using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.print.print;
using be.cyladex.resources.NBTRes;

namespace be.cyladex.nbtfile.doip
{
  /// <summary>
  /// Class represents a Powerfet Dimmer
  /// </summary>
  public class TTPowerFetDimmer : TTDimmer
  {
    
    private int _lampTypeId;
    private CurveType _curveType;
    private EdgeType _edgeType;


    public int LampTypeId
    {
      get => _lampTypeId;
      set
      {
        // Unchanged values are skipped so that no change event is raised for them.
        if (value == _lampTypeId)
          return;
        _lampTypeId = value;
        OnPropertyChanged("LampTypeId");
      }
    }

    /// <summary>
    /// <para>when other lamp type option is selected, device can be configured to have a linear or exponential output which is managed via BusProgram function 80 curve type. 
    /// Function Set Configuration of CurveType, is 8bit and by default DISABLED (=0)</para>
    /// <para>1. Non Linear output= Exponential Output=0 BusProgram 80</para><para>
    /// 1. Linear Mapped output= 1 BusProgram 80</para>
    /// <para>1. Linear Original output= 2 BusProgram 80</para>
    /// </summary>
    public  CurveType CurveType
    {
      get => _curveType;
      set
      {
        if (_curveType == value)
          return;
        _curveType = value;
        OnPropertyChanged("CurveType");
      }
    }

    public  EdgeType EdgeType
    {
      get => _edgeType;
      set
      {
        if (_edgeType == value)
          return; 
        _edgeType = value;
        OnPropertyChanged("EdgeType");
      }
    }
    

    /// <summary>
    /// For CloneMethod
    /// </summary>
    /// <param name="name"></param>
    /// <param name="icon"></param>
    /// <param name="room"></param>
    /// <param name="centrale"></param>
    /// <param name="load"></param>
    /// <param name="power"></param>
    /// <param name="option"></param>
    /// <param name="minimumLevel"></param>
    public TTPowerFetDimmer(string name, int icon, int room, byte centrale, short load, int power, bool option,
      int minimumLevel) : base(name, icon, room, centrale, load, power, option, minimumLevel)
    {
        
    }

    /// <summary>
    /// Standard constructor for dimmer 0 - 400W
    /// </summary>
    /// <param name="name"></param>
    /// <param name="icon"></param>
    /// <param name="room"></param>
    /// <param name="centrale"></param>
    /// <param name="load"></param>
    /// <param name="power"></param>
    public TTPowerFetDimmer(string name, int icon, int room, byte centrale, short load, int power) : base(name, icon,
      room, centrale, load, power)
    {
        
    }

    /// <inheritdoc />
    public override object Clone()
    {
      // Lamp type, curve type and edge type are not constructor arguments, so they are copied
      // through the setters after construction.
      var dimmer = new TTPowerFetDimmer(string.Copy(Name), Icon, Room, Centrale, Load, mPower, Option,
          MinimumDimLevel)
      {
        LampTypeId =  LampTypeId,
        CurveType =  this.CurveType,
        EdgeType = this.EdgeType
      };
      return dimmer;
    }
    
  }
}
