/*
 * Forces chosen child bones to a uniform scale every LateUpdate, also in edit mode. Bones enter
 * the map by name through AddSacleBone and leave through DelScaleBone or Clear, which set them
 * back to scale one.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class BoneScaler : MonoBehaviour
{
    class BoneInfo
    {
        public Transform bone;
        public float scale;
    }
    
    public void Clear()
    {
        if( dictBone.Count > 0 )
        {
            string[] boneNames = new string[dictBone.Count];
            // Keys are copied first because DelScaleBone removes entries, which would break
            // enumeration of the live key collection.
            dictBone.Keys.CopyTo( boneNames, 0 );
            for( int i = 0; i < boneNames.Length; i++ )
            {
                DelScaleBone( boneNames[i] );
            }
        }
    }
    
    public void AddSacleBone( string boneName, float scale )
    {
        // A repeated name is ignored, so its first scale stays.
        if( dictBone.ContainsKey( boneName ) ) return;
        
        Transform trans = LuaFramework.Util.Child( transform, boneName, true );
        if( trans != null )
        {
            BoneInfo info = new BoneInfo();
            info.bone = trans;
            info.scale = scale;
            dictBone.Add( boneName, info );
        }
        else
        {
            Debug.LogError( "===>> dog bone not found:" + boneName );
        }
    }
    
    public void DelScaleBone( string boneName )
    {
        if( !dictBone.ContainsKey( boneName ) ) return;
        
        BoneInfo info = dictBone[boneName];
        // Resets the bone to one, not to any scale it had before it was added.
        info.bone.localScale = Vector3.one;
        dictBone.Remove( boneName );
    }
    
    void LateUpdate()
    {
        foreach( KeyValuePair<string, BoneInfo> kvp in dictBone )
        {
            kvp.Value.bone.localScale = new Vector3( kvp.Value.scale, kvp.Value.scale, kvp.Value.scale );
        }
    }
    
    Dictionary<string, BoneInfo> dictBone = new Dictionary<string, BoneInfo>();
}
