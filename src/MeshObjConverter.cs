using System.IO;
using System.Globalization;
using System.Collections;
using UnityEngine;

public class MeshObjConverter
{
	/// <summary>
	/// Writes the mesh as an OBJ file.
	/// </summary>
	/// <param name="mesh">Mesh.</param>
	/// <param name="filename">Filename.</param>
	public static void Mesh2Obj (Mesh mesh, string filename) 
	{
		// The file is created before the checks, so a null or empty mesh still leaves an empty
		// file that replaces any existing one.
		StreamWriter sw = File.CreateText(filename);
		
		if( mesh == null) 
		{
			sw.Close();
		  	return;
		}

		if( mesh.vertices == null || mesh.vertices.Length == 0) 
		{
			sw.Close();
			return;
		}

		if( mesh.triangles == null || mesh.triangles.Length == 0) 
		{
			sw.Close();
			return;
		}

		Vector3 vt;
		
		foreach(var item in mesh.vertices)
		{
			vt = item;
			
			// OBJ numbers take a decimal point whatever the machine's locale.
			sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "v {0} {1} {2}", vt.x, vt.y, vt.z));
		}

		int[] triangles = mesh.triangles;

		// OBJ indices start at 1, so triangle 0,1,2 is written as "f 1 2 3". Only positions and
		// faces are written.
		for (int i=0; i<triangles.Length / 3; i++)
		{
			int indexA = triangles[i*3] + 1;
			int indexB = triangles[i*3 + 1] + 1;
			int indexC = triangles[i*3 + 2] + 1;
			
			sw.WriteLine("f " + indexA + " " + indexB + " " + indexC);
		}
		sw.Close();
	}

	/// <summary>
	/// Reads a mesh from an OBJ file.
	/// </summary>
	/// <returns>The mesh.</returns>
	/// <param name="filename">Filename.</param>
	public static Mesh Obj2Mesh(string filename)
	{
		// Disposed on leaving, so a line that fails to parse does not leave the file open.
		using StreamReader sr = new StreamReader(filename);
		
		Mesh mesh = new Mesh();
		
		string num = "";
		
		ArrayList vertList = new ArrayList();
		
		ArrayList triangleList = new ArrayList();
		
		while((num = sr.ReadLine()) != null)
		{
			// Splits on whitespace. A blank line gives an empty first token and is skipped.
			string[] temp = num.Split(new char[0]);
			
			if( temp[0] == "v")
			{
				
				float x = float.Parse(temp[1], CultureInfo.InvariantCulture);
				float y = float.Parse(temp[2], CultureInfo.InvariantCulture);
				float z = float.Parse(temp[3], CultureInfo.InvariantCulture);
				
				Vector3 pos = new Vector3(x,y,z);
				
				vertList.Add(pos);
				
			}
			else if( temp[0] == "f")
			{
				// A face with n vertices becomes n-2 triangles fanned from its first vertex: "f 1
				// 2 3 4" gives 0,1,2 and 0,2,3. Tokens like "5/1/2" keep only the vertex index.
				for( int i = 2; i <= temp.Length - 2; i++)
				{
					int vertIndex1 = int.Parse(temp[1].Split('/')[0]);
					
					int vertexIndex2 = int.Parse(temp[i + 1 -1].Split('/')[0]);
					
					int vertexIndex3 = int.Parse(temp[i + 1].Split('/')[0]);
					
					triangleList.Add(vertIndex1 - 1);
					
					triangleList.Add(vertexIndex2 - 1);
					
					triangleList.Add(vertexIndex3 - 1);
				}
			}
		}
		sr.Close();
		
		// Vertices are set before triangles so the indices are checked against a filled vertex
		// array.
		mesh.vertices = (Vector3[])vertList.ToArray(typeof(Vector3));
		mesh.triangles = (int[])triangleList.ToArray(typeof(int));
		// The file carries no UVs or normals, so UVs are zero-filled and normals are computed.
		mesh.uv = new Vector2[mesh.vertices.Length];
		mesh.RecalculateNormals();
		return mesh;
	}
}
