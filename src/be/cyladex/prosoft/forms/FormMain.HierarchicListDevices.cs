/*
 * Builds a TreeView with one top-level category node per kind of configured item on central unit
 * cen, reading everything from WorkspaceContext.Current.DoipTableManager.DoipTable. Each item that
 * passes its category's filters becomes a child node labelled with a display string, and that node
 * is passed to ZoekFunctie with a function code, the item's key, a central unit and the shared
 * collections notUsed, noOutputs and cash. FillHList never modifies those three collections
 * itself; it only passes them to ZoekFunctie, AddSunAndWindNode and the fan helper. Category roots
 * are added to trView in a fixed order, each before its children are filled. Relay, dimmer,
 * tunable-white, RGB and motor children are kept sorted by key, and three categories are trimmed
 * with RemoveEmptyNodes at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.motors;
using System.Security.Cryptography;

namespace be.cyladex.prosoft.forms
{
  public partial class FormMain
  {
    /// <summary>
    /// Adds category roots to whatever trView already holds, since nothing is cleared here. The cen
    /// filter applies to relays, dimmers, tunable-white, RGB, motors, sensors, audio zones and
    /// input interfaces. Flags, the six fixed entries, GUIs, messages, audio sources and other
    /// devices are listed whatever their central unit.
    /// </summary>
    public void FillHList( int cen , TreeView trView
      , SortedList<int, List<int>> notUsed
      , SortedList<int, List<int>> noOutputs
      , Dictionary<TTAdres, TreeNode> cash )
    {
      // Relay category root. Its children are kept in ascending order of the table-wide relay
      // number held in Tag[1].
      TreeNode nLights = new TreeNode(RsmText.GetString("LIST_REL"));
      trView.Nodes.Add(nLights);
      foreach ( OutputInterface ti in WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Values )
      {
        // Only interfaces on the requested central unit contribute relays, because the tree is
        // built for one central unit.
        if ( ti.Address.CentralUnit == cen )
        {
          foreach ( KeyValuePair<int, TTRelay> r in ti.mRelays )
          {
            // Relays with an empty name are not listed.
            if ( !r.Value.Name.Equals( "" ) )
            {
              // Drops a relay only when both conditions hold: its interface kind is 249 and its
              // Option flag is set. Every other relay passes this test.
              if ( ((int)ti.Kind != 249) || (!r.Value.Option) )
              {
                // Relays on interfaces that report IsSpecialRelayInterface are left out of this
                // category.
                if ( !ti.IsSpecialRelayInterface() )
                {
                  // Both image indexes are 0 for relay nodes, so they show the same icon whether
                  // selected or not.
                  TreeNode node = new TreeNode( WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString( r.Value , true , true ) , 0, 0 );
                  // The relay's key is offset by the interface's mRelStart to give a number across
                  // the whole table. For example, mRelStart 16 and key 3 give 19.
                  int hashRel = ti.mRelStart + r.Key;
                  // Tag[0] holds the same code passed to ZoekFunctie, and Tag[1] holds the sort
                  // key that the insertion loop below compares.
                  node.Tag = new int[] { 1 , hashRel };
                  int n = 0;
                  bool inserted = false;
                  // Linear insertion keeps siblings sorted by Tag[1]. For example, with siblings
                  // 3, 7, 12 and hashRel 9, j=0 and j=1 pass the less-than test, and j=2 fails
                  // because 12 is not less than 9, so the node is inserted at index 2, giving 3,
                  // 7, 9, 12.
                  for ( int j = 0 ; j < nLights.GetNodeCount( false ) ; j++ )
                  {
                    // The cast needs every existing child of nLights to carry an int[] Tag with at
                    // least two entries. That holds because each relay node gets its Tag before it
                    // is inserted.
                    if ( ((int[])nLights.Nodes[ j ].Tag)[ 1 ] < hashRel )
                      n = j;
                    else
                    {
                      // A sibling with an equal key also stops the scan, so a new node goes in
                      // front of existing nodes with the same key.
                      inserted = true;
                      nLights.Nodes.Insert( j , node );
                      break;
                    }
                  }
                  // Reached when the category is still empty or every sibling key is smaller, so
                  // the node goes last.
                  if ( !inserted )
                    nLights.Nodes.Add( node );
                  // Called only after the node is attached to nLights, so it already has its place
                  // in the tree when ZoekFunctie receives it.
                  ZoekFunctie( 1 , hashRel
                    , 0
                    , r.Value.Icon
                    , r.Value.Room
                    , node
                    , ti.Address.CentralUnit
                    , notUsed
                    , noOutputs
                    , cash );
                }
              }
            }
          }
        }
      }

      // Dimmer category root. It is built the same way as the relays, with code 2 and offsets
      // taken from mDimStart.
      TreeNode nDimmers = new TreeNode( RsmText.GetString("LIST_DIM") );
      trView.Nodes.Add( nDimmers );
      foreach ( OutputInterface ti in WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Values )
      {
        // A DimCount above zero is required as well as a matching central unit. Interfaces
        // reporting no dimmers are skipped before their mDimmers collection is iterated.
        if ( (ti.DimCount > 0) && (ti.Address.CentralUnit == cen) )
        {
          foreach ( KeyValuePair<int , TTDimmer> r in ti.mDimmers )
          {
            if ( !r.Value.Name.Equals( "" ) )
            {
              TreeNode node = new TreeNode( WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString( r.Value , true , true ) , 0, 0 );
              // Same offset scheme as the relays, for example mDimStart 8 and key 2 give 10.
              int hashDim = ti.mDimStart + r.Key;
              node.Tag = new int[] { 2 , hashDim };
              int n = 0;
              bool inserted = false;
              // The same ascending insertion as for relays, comparing Tag[1] with hashDim.
              for ( int j = 0 ; j < nDimmers.GetNodeCount( false ) ; j++ )
              {
                if ( ( (int[])nDimmers.Nodes[ j ].Tag )[ 1 ] < hashDim )
                  n = j;
                else
                {
                  inserted = true;
                  nDimmers.Nodes.Insert( j , node );
                  break;
                }
              }
              if ( !inserted )
                nDimmers.Nodes.Add( node );
              ZoekFunctie( 2 , hashDim
                , 0
                , r.Value.Icon
                , r.Value.Room
                , node
                , ti.Address.CentralUnit
                , notUsed
                , noOutputs
                , cash );
            }
          }
        }
      }

      // Tunable-white category root. Items come straight from tcDimmers and are keyed by their
      // Load value instead of an interface offset.
      TreeNode nRGB = new TreeNode(RsmText.GetString("LIST_TW"));
      trView.Nodes.Add( nRGB );
      foreach ( TTCDimmerBase ctw in WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers.Values )
      {
        // An empty name or another central unit skips the entry through continue, with no further
        // nesting.
        if ( ctw.Name.Equals( "" ) ) continue;
        
        if ( ctw.Centrale != cen ) continue;        

        TreeNode node = new TreeNode( WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString( ctw , true , true ) , 0, 0 );
        // Code 220 in Tag[0] matches the code given to ZoekFunctie below, and Load in Tag[1] is
        // the sort key.
        node.Tag = new int[] { 220 , ctw.Load };
        int n = 0;
        bool inserted = false;
        for ( int j = 0 ; j < nRGB.GetNodeCount( false ) ; j++ )
        {
          if ( ( (int[])nRGB.Nodes[ j ].Tag )[ 1 ] < ctw.Load )
            n = j;
          else
          {
            inserted = true;
            nRGB.Nodes.Insert( j , node );
            break;
          }
        }
        if ( !inserted )
          nRGB.Nodes.Add( node );
        // ctw.Centrale is passed here, and after the filter above it always equals cen.
        ZoekFunctie( 220 , ctw.Load
          , 0
          , ctw.Icon
          , ctw.Room
          ,  node
          , ctw.Centrale
          , notUsed
          , noOutputs
          , cash );
      }

      // RGB category root. It mirrors the tunable-white block, reading rgbDimmers and using code
      // 217.
      TreeNode nrgb = new TreeNode(RsmText.GetString("LIST_RGB"));
      trView.Nodes.Add( nrgb );
      foreach ( TTRGBDimmerBase rgb in WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers.Values )
      {
        if ( rgb.Name.Equals( "" ) ) continue;

        if ( rgb.Centrale != cen ) continue;

        TreeNode node = new TreeNode( WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString( rgb , true , true ) , 0, 0 );
        // RGB nodes are sorted by their Load value in Tag[1] with the same insertion loop.
        node.Tag = new int[] { 217 , rgb.Load };
        int n = 0;
        bool inserted = false;
        for ( int j = 0 ; j < nrgb.GetNodeCount( false ) ; j++ )
        {
          if ( ( (int[])nrgb.Nodes[ j ].Tag )[ 1 ] < rgb.Load )
            n = j;
          else
          {
            inserted = true;
            nrgb.Nodes.Insert( j , node );
            break;
          }
        }
        if ( !inserted )
          nrgb.Nodes.Add( node );
        ZoekFunctie( 217 , rgb.Load
          , 0
          , rgb.Icon
          , rgb.Room
          , node
          , rgb.Centrale
          , notUsed
          , noOutputs
          , cash );
      }

      // Motor category root. It is built like relays and dimmers, with code 6 and offsets taken
      // from mMotStart.
      TreeNode nMot = new TreeNode( RsmText.GetString("LIST_MOTOR") );
      trView.Nodes.Add( nMot );
      foreach ( OutputInterface ti in WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Values )
      {
        // mMotCount must be above zero, so interfaces without motors are skipped before their
        // mMotors collection is iterated.
        if ( ( ti.mMotCount > 0 ) && ( ti.Address.CentralUnit == cen ) )
        {
          foreach ( KeyValuePair<int , TTMotor> r in ti.mMotors )
          {
            if ( !r.Value.Name.Equals( "" ) )
            {
              TreeNode node = new TreeNode( WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString( r.Value , true , true ) , 0, 0 );
              // For example, mMotStart 4 and key 1 give 5 as the motor's sort key.
              int hashMot = ti.mMotStart + r.Key;
              node.Tag = new int[] { 6 , hashMot };
              int n = 0;
              bool inserted = false;
              for ( int j = 0 ; j < nMot.GetNodeCount( false ) ; j++ )
              {
                if ( ( (int[])nMot.Nodes[ j ].Tag )[ 1 ] < hashMot )
                  n = j;
                else
                {
                  inserted = true;
                  nMot.Nodes.Insert( j , node );
                  break;
                }
              }
              if ( !inserted )
                nMot.Nodes.Add( node );
              ZoekFunctie( 6 , hashMot
                , 0
                , r.Value.Icon
                , r.Value.Room
                , node
                , ti.Address.CentralUnit
                , notUsed
                , noOutputs
                , cash );
              // Each motor node gets extra handling from AddSunAndWindNode after ZoekFunctie. That
              // helper receives notUsed and noOutputs but not cash.
              AddSunAndWindNode( r.Value , node , notUsed , noOutputs );
            }
          }
        }
      }

      // Fan category root. The helper fills this node, and the fan-coil node below, for central
      // unit cen.
      TreeNode nFan = new TreeNode( RsmText.GetString("LIST_FAN") );
      trView.Nodes.Add( nFan );
      // Ventilation functions are listed by the shared helper under code VENTILATION.
      FillMultiSpeedFansHList<TTVentilation>(WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs, Functions.VENTILATION, cen, nFan, notUsed, noOutputs, cash);

      TreeNode nFanCoil = new TreeNode( RsmText.GetString("LIST_FANCOIL") );
      trView.Nodes.Add( nFanCoil );
      // Fan-coil functions go through the same helper with VENTILATION replaced by FAN_COIL.
      FillMultiSpeedFansHList<TTFanCoil>(WorkspaceContext.Current.DoipTableManager.DoipTable.fanCoilFunctions, Functions.FAN_COIL, cen, nFanCoil, notUsed, noOutputs, cash);

      // Sensor category root. Sensor children are appended in collection order and are not sorted
      // by key.
      TreeNode nSensor = new TreeNode(RsmText.GetString("LIST_SENSOR"));
      trView.Nodes.Add( nSensor );
      // Iterates by index so that Keys[i] and Values[i] refer to the same sensor entry.
      for ( int i = 0 ; i < WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Count ; i++ )
      {
        // Values are cast to TTDevice to read Centrale, so each entry in Sensors is expected to be
        // a TTDevice.
        if ( ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Values[ i ]).Centrale == cen )
        {
          // Sensor nodes use image index 2, unlike the 0 used by the output categories above.
          TreeNode node = new TreeNode( WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString( WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Values[ i ] , true , true ) , 2 , 2 );
          nSensor.Nodes.Add( node );
          // Tag is set after the node is added. Tag[0] is 20 even though the same sensor key is
          // passed to ZoekFunctie under several codes.
          node.Tag = new Int32[] { 20 , WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Keys[ i ] };
          // The same sensor key, node and central unit are passed to ZoekFunctie once for each
          // code, in this order: 21 to 26, then 20, then 65.
          ZoekFunctie( 21 , WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Keys[ i ] , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 22 , WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Keys[ i ] , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 23 , WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Keys[ i ] , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 24 , WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Keys[ i ] , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 25 , WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Keys[ i ] , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 26 , WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Keys[ i ] , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 20 , WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Keys[ i ] , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 65 , WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Keys[ i ] , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
        }
      }

      // Audio zone category root. Its children get no Tag, so code reading Tag on these nodes
      // finds null.
      TreeNode nAudio = new TreeNode( RsmText.GetString("LIST_AUDIO") );
      trView.Nodes.Add( nAudio );
      for ( int i = 0 ; i < WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Count ; i++ )
      {
        // Only zones whose Centrale matches cen are listed.
        if ( ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale == cen )
        {
          TreeNode node = new TreeNode( WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString( WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ] , true , true ) , 0, 0 );
          nAudio.Nodes.Add( node );
          // Audio calls use the zone's Load as the key, not its index or collection key. The same
          // Load is passed with each code in turn, from 32 through 66 as listed.
          ZoekFunctie( 32 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 33 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 34 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 36 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 37 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 38 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 39 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 40 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 41 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 42 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 71 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 72 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 73 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 90 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 91 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 92 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 93 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 94 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 95 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 96 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
           , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 97 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 44 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 31 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 66 , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Load , 0 , node
            , ((TTDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones.Values[ i ]).Centrale
            , notUsed
            , noOutputs
            , cash );
        }
      }

      // Flag category root. Flags are not filtered on central unit and are passed to ZoekFunctie
      // with central unit -1.
      TreeNode nFlag = new TreeNode(RsmText.GetString("LIST_FLAG"));
      trView.Nodes.Add( nFlag );
      // Every flag is listed in collection order, with no Tag and no check for an empty name.
      for ( int i = 0 ; i < WorkspaceContext.Current.DoipTableManager.DoipTable.flags.Count ; i++ )
      {
        TreeNode node = new TreeNode( WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString( WorkspaceContext.Current.DoipTableManager.DoipTable.flags.Values[ i ] , true , true ) , 0, 0 );
        nFlag.Nodes.Add( node );
        // The flag value is cast to TTScreenDevice to read Icon and Room for the longer
        // ZoekFunctie overload.
        ZoekFunctie( 15 , WorkspaceContext.Current.DoipTableManager.DoipTable.flags.Keys[ i ] , 0
          , ((TTScreenDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.flags.Values[ i ]).Icon
          , ((TTScreenDevice)WorkspaceContext.Current.DoipTableManager.DoipTable.flags.Values[ i ]).Room
          , node , -1
          , notUsed
          , noOutputs
          , cash );
      }

      // Root for a fixed set of six entries with indexes 0 to 5 under code 14. The count does not
      // depend on any table contents.
      TreeNode nLit = new TreeNode( RsmText.GetString("LIST_REGIMES") );
      trView.Nodes.Add( nLit );
      for ( int i = 0 ; i < 6 ; i++ )
      {
        // The label joins the short name for code 14 with MakeString(14, i, -1). For example, i =
        // 2 gives FncShort[14] + " " + MakeString(14, 2, -1).
        TreeNode node = new TreeNode( ShortNames.FncShort[ 14 ] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString( 14 , i , -1) , 0, 0);
        nLit.Nodes.Add( node );
        // Each of the six entries is passed with central unit -1, and the node carries no Tag.
        ZoekFunctie( 14 , i , 0 , node , -1
          , notUsed
          , noOutputs
          , cash );
      }

      // Root shared by input interfaces on cen and by GUIs whose TDS equals 15105. Both kinds of
      // child are labelled with the short name for code 100.
      TreeNode nBuzDisp = new TreeNode( RsmText.GetString("BUZ_DISP") );
      trView.Nodes.Add( nBuzDisp );
      // Index loop over InputInterfaces, so that Keys[i] and Values[i] refer to the same
      // interface.
      for ( int i = 0 ; i < WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Count ; i++ )
      {
        if ( WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values[ i ].Address.CentralUnit == cen )
        {
          TreeNode node = new TreeNode( ShortNames.FncShort[ 100 ] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values[ i ].Name , 0, 0 );
          nBuzDisp.Nodes.Add( node );
          // Codes 51 and 100 use the interface's collection key.
          ZoekFunctie( 51 , WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Keys[ i ] , 0 , node
            , WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values[ i ].Address.CentralUnit
            , notUsed
            , noOutputs
            , cash );
          ZoekFunctie( 100 , WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Keys[ i ] , 0 , node
            , WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values[ i ].Address.CentralUnit
            , notUsed
            , noOutputs
            , cash );
          // Code 216 uses Address.GetHashCodeNC() instead of the collection key, so this call
          // receives a different key from the two calls above.
          ZoekFunctie( 216 , WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values[ i ].Address.GetHashCodeNC() , 0 , node
            , WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values[ i ].Address.CentralUnit
            , notUsed
            , noOutputs
            , cash );
        }
      }

      // GUIs are not filtered on central unit. Only their TDS value decides whether they are
      // listed.
      foreach ( KeyValuePair<int, DoipGuiTable> gui in WorkspaceContext.Current.DoipTableManager.DoipTable.guis )
      {
        if ( gui.Value.TDS == 15105 )
        {
          TreeNode node = new TreeNode( ShortNames.FncShort[ 100 ] + " " + gui.Value.GetName(), 0, 0 );
          nBuzDisp.Nodes.Add( node );
          // GUI calls pass 0 as the central unit, where input interfaces pass their own and flags
          // pass -1. Both calls use gui.Key.
          ZoekFunctie( 100, gui.Key, 0, node, 0
                          , notUsed
                          , noOutputs
                          , cash );
          ZoekFunctie( 216, gui.Key, 0, node, 0
                          , notUsed
                          , noOutputs
                          , cash );
        }
      }
      // Runs after both the interface loop and the GUI loop, so it sees every child of nBuzDisp.
      RemoveEmptyNodes( nBuzDisp );

      // Message category root. Only messages whose mMessageType equals 2 are listed here.
      TreeNode nEmail = new TreeNode( RsmText.GetString("Email") );
      trView.Nodes.Add( nEmail );
      for ( int i = 0 ; i < WorkspaceContext.Current.DoipTableManager.DoipTable.messages.Count ; i++ )
      {
        if ( WorkspaceContext.Current.DoipTableManager.DoipTable.messages.Values[ i ].mMessageType == 2 )
        {
          // The label is built from code 54 and the message key through MakeString with -1, the
          // same pattern used for the six fixed entries.
          TreeNode node = new TreeNode( ShortNames.FncShort[ 54 ] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.MakeString( 54 , WorkspaceContext.Current.DoipTableManager.DoipTable.messages.Keys[ i ] , -1 ) , 2, 2 );
          // The Tag holds {54, key} in the same layout as the output categories, but these
          // children are appended in collection order, not sorted.
          node.Tag = new Int32[] { 54 , WorkspaceContext.Current.DoipTableManager.DoipTable.messages.Keys[ i ] };
          nEmail.Nodes.Add( node );
          ZoekFunctie( 54 , WorkspaceContext.Current.DoipTableManager.DoipTable.messages.Keys[ i ] , 0 , node, -1
            , notUsed
            , noOutputs
            , cash );
        }
      }
      // Applied only after every qualifying message has been added.
      RemoveEmptyNodes( nEmail );

      // Root shared by audio sources (code 119) and other devices (code 129). Neither kind is
      // filtered on central unit, and both pass -1.
      TreeNode nOthers = new TreeNode( RsmText.GetString("Others") );
      trView.Nodes.Add( nOthers );
      foreach ( var audsrc in WorkspaceContext.Current.DoipTableManager.DoipTable.Audsources )
      {
        // The label joins the short name for code 119 with the one-argument GetDisplayString
        // overload.
        TreeNode node = new TreeNode( ShortNames.FncShort[ 119 ] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString( audsrc.Value ) , 2, 2);
        node.Tag = new int[] { 119 , audsrc.Key };
        nOthers.Nodes.Add( node );
        ZoekFunctie( 119 , audsrc.Key , 0 , node, -1
          , notUsed
          , noOutputs
          , cash );
      }

      // Other devices follow the audio sources under the same root, in collection order.
      foreach ( var otherDevice in WorkspaceContext.Current.DoipTableManager.DoipTable.otherdevices )
      {
        TreeNode node = new TreeNode( ShortNames.FncShort[ 129 ] + " " + WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString( otherDevice.Value ) , 2, 2);
        node.Tag = new int[] { 129, otherDevice.Key };
        nOthers.Nodes.Add( node );
        ZoekFunctie( 129, otherDevice.Key, 0, node, -1
          , notUsed
          , noOutputs
          , cash );
      }
      // RemoveEmptyNodes is applied to nBuzDisp, nEmail and nOthers. The remaining category roots
      // are not passed to it.
      RemoveEmptyNodes( nOthers );

	}
    }
}
