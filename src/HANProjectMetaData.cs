/*
 * What the project lists need to know about a project without building its sheets: its id, its
 * world title and the starting hero chosen for it (a HAN.HeroType number). It is a value, kept in
 * the project's world file, and changed through HANProject.ModifyMetaData.
 */
using System;

[Serializable]
public struct HANProjectMetaData
{
	public string projectID;
	public string worldTitle;
	public uint worldCharacterChoice;
}
