/*
 * Static helpers locate, import and compare GIF state images for GUI items, using a built-in
 * folder under the application startup path and a shared user library under common application
 * data. Plain items have -on and -off states; motor items have -opening, -opened, -closed and
 * -closing states. Library files are named as the base name plus the primary state suffix, while
 * instance files carry a category prefix from GetImageNameForNbt, and import and comparison
 * translate between the two schemes. A failed lookup travels as FileInfoNotFoundInLibraryException
 * and surfaces as ImageNotFoundInLibraryException carrying a default image.
 */
namespace be.cyladex.guitable.guilibrary
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	
	using be.cyladex.guitable.guitable;
	using be.cyladex.guitable.exceptions;
	
	using System.Windows.Forms;
	
	public class GuiImageLibrary {
		public static string GetLibraryPathForIcon()
		{
			return GetLibraryPathForIcon("");
		}

		public static string GetLibraryPathForIcon(string ImageIcon)
		{
			// The category name is appended directly, so an empty string yields the library root
			// ending in a backslash.
			return (Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CYLADEX\PROSOFT\GUI Icons\" + ImageIcon);
		}
		
		internal static Image GetImage(String name, bool motor, bool cyladex, string ImageIcon) {
			try {
				FileInfo fi = GetImageFileInfo(true, name, motor, cyladex, ImageIcon);
				return GetImageFromFileInfo(fi);
			} catch (FileInfoNotFoundInLibraryException e) {
				throw new ImageNotFoundInLibraryException(GetImageFromFileInfo(e.mFileInfo));
			}
		}
		
		public static bool CheckImageInLibrary(string dir, string fileName, bool motor, string ImageIcon) {
			try {
				// For "Lamp-on.gif" the base name is "Lamp"; a name without a hyphen makes
				// Substring throw, and the general catch turns that into false.
				string name = fileName.Substring(0, fileName.LastIndexOf(@"-"));
				if (CheckAllImageStatesInLibrary(name, motor, false, ImageIcon)) {
					string fname = dir + @"\" + fileName;
					// For motor items CheckImageEqual expects the source path of the opened state,
					// so an imported opening file is mapped to its opened sibling.
					if (motor) fname = fname.Replace(@"-opening.gif", @"-opened.gif");
					string lname = GetLibraryPathForIcon(ImageIcon) + @"\" + GetImageFileName(name, motor);
					if (CheckImageEqual(fname, lname, motor)) {
						return true;
					} else {
						throw new ImageExistInLibraryException();
					}
				} else {
					return false;
				}
			} catch (ImageExistInLibraryException e) {
				throw e;
			} catch (Exception e) {
				return false;
			}
		}
		
		internal static bool CheckImageInLibrary(string dir, string name, bool motor, bool cyladex, string ImageIcon) {
			try {
				if (CheckAllImageStatesInLibrary(name, motor, cyladex, ImageIcon)) {
					// Built-in images only need all their states present; they are not compared
					// byte by byte.
					if (cyladex) {
						return true;
					} else {
						string fname = GetFullImageNameFromInstance(dir, name, motor, cyladex, ImageIcon);
						string lname = GetLibraryPathForIcon(ImageIcon) + @"\" + GetImageFileName(name, motor);
						if (CheckImageEqual(fname, lname, motor)) {
							return true;
						} else {
							throw new ImageExistInLibraryException();
						}
					}
				} else {
					return false;
				}
			} catch (ImageExistInLibraryException e) {
				throw e;
			} catch (Exception e) {
				return false;
			}
		}
		
		internal static string GetImageNameForNbt(String name, bool motor, bool cyladex, string ImageIcon) {
			// Example: name "Lamp", not built-in, category "Lights", plain item gives
			// "ULLamp-on.gif"; an unknown category adds no letter.
			string output = "T";
			if (! cyladex) output = "U";
			switch (ImageIcon) {
				case "Lights":
					output += "L";
					break;
				case "Motors":
					output += "C";
					break;
				case "Devices":
					output += "D";
					break;
				case "Sensors":
					output += "S";
					break;
				case "Moods":
					output += "M";
					break;
				case "Audio":
					output += "A";
					break;
				case "Urls":
					output += "U";
					break;
			}
			// Motor instance names use the opened state, whereas library names use the opening
			// state.
			if (motor) output += name + @"-opened.gif"; else output += name + @"-on.gif";
			return output;
		}
		
		internal static FileInfo GetImageFileInfo(string name, bool motor, bool cyladex, string ImageIcon) {
			try {
				return GetImageFileInfo(true, name, motor, cyladex, ImageIcon);
			} catch (FileInfoNotFoundInLibraryException e) {
				// Instead of throwing, this returns the default file, which is null when no
				// default could be found.
				return e.mFileInfo;
			}
		}
		
		public static void AddImageToLibrary(string dir, string filename, bool motor, string ImageIcon, bool IconImport) {
			string fname;
			string lname;
			// Icon imports keep the file name as given; otherwise the prefixed instance file is
			// located and shifted from opened to opening to match library naming.
			if (IconImport) {
				fname = dir + @"\" + filename;
				lname = GetLibraryPathForIcon(ImageIcon) + @"\" + filename;
			} else {
				fname = GetFullImageNameFromInstance(dir, filename, motor, false, ImageIcon).Replace(@"-opened.gif", @"-opening.gif");
				lname = GetLibraryPathForIcon(ImageIcon) + @"\" + GetImageFileName(filename, motor);
			}
			// Each remaining state is derived by replacing -opening.gif in both paths, so the
			// source name must contain that suffix to yield distinct files.
			if (motor) {
				AddImageStateToLibrary(fname,
				lname);
				AddImageStateToLibrary(fname.Replace(@"-opening.gif", @"-opened.gif"),
				lname.Replace(@"-opening.gif", @"-opened.gif"));
				AddImageStateToLibrary(fname.Replace(@"-opening.gif", @"-closed.gif"),
				lname.Replace(@"-opening.gif", @"-closed.gif"));
				AddImageStateToLibrary(fname.Replace(@"-opening.gif", @"-closing.gif"),
				lname.Replace(@"-opening.gif", @"-closing.gif"));
			} else {
				AddImageStateToLibrary(fname,
				lname);
				// When no off image exists beside the source, the on image is copied as the off
				// state, so the library holds both states.
				if (File.Exists(fname.Replace(@"-on.gif", @"-off.gif"))) AddImageStateToLibrary(fname.Replace(@"-on.gif", @"-off.gif"),
				lname.Replace(@"-on.gif", @"-off.gif")); else AddImageStateToLibrary(fname,
				lname.Replace(@"-on.gif", @"-off.gif"));
			}
		}
		
		internal static void AddImageToLibrary(string dir, string name, bool motor, bool cyladex, string ImageIcon) {
			string fname = GetFullImageNameFromInstance(dir, name, motor, cyladex, ImageIcon);
			string lname = GetLibraryPathForIcon(ImageIcon) + @"\" + GetImageFileName(name, motor);
			// Here fname is the opened instance file, so sources are derived from -opened.gif
			// while targets are derived from the -opening.gif library name.
			if (motor) {
				AddImageStateToLibrary(fname,
				lname.Replace(@"-opening.gif", @"-opened.gif"));
				AddImageStateToLibrary(fname.Replace(@"-opened.gif", @"-opening.gif"),
				lname);
				AddImageStateToLibrary(fname.Replace(@"-opened.gif", @"-closed.gif"),
				lname.Replace(@"-opening.gif", @"-closed.gif"));
				AddImageStateToLibrary(fname.Replace(@"-opened.gif", @"-closing.gif"),
				lname.Replace(@"-opening.gif", @"-closing.gif"));
			} else {
				AddImageStateToLibrary(fname,
				lname);
				// No off fallback exists here; a missing off source fails inside
				// AddImageStateToLibrary and is only reported by message box.
				AddImageStateToLibrary(fname.Replace(@"-on.gif", @"-off.gif"),
				lname.Replace(@"-on.gif", @"-off.gif"));
			}
		}
		
		
		internal static Image GetImageFromFileInfo(FileInfo fi) {
			try {
				Image tempImg1 = Image.FromFile(fi.FullName);
				// Copying into a new Bitmap and disposing the loaded image releases the file lock
				// that Image.FromFile holds, so the library file can later be overwritten.
				Image tempImg2 = new Bitmap(tempImg1);
				tempImg1.Dispose();
				return tempImg2;
			} catch (System.Exception ex) {
				// Any failure, including a null FileInfo, yields an empty 32x32 bitmap instead of
				// an exception.
				return new Bitmap(32, 32);
			}
		}
		
		static FileInfo GetImageFileInfo(bool searchDefault, string name, bool motor, bool cyladex, string ImageIcon) {
			FileInfo fi = null;
			string filename = GetImageFileName(name, motor);
			fi = GetImageFileInfoFromLib(filename, cyladex, motor, ImageIcon);
			// On a miss the default file is resolved first and travels inside the exception; with
			// searchDefault false, GetDefaultFileInfo shows its message box and returns null.
			if (fi == null) {
				fi = GetDefaultFileInfo(searchDefault, motor, ImageIcon);
				throw new FileInfoNotFoundInLibraryException(fi);
			}
			return fi;
		}
		
		static string GetImageFileName(string name, bool motor) {
			string output = name;
			if (motor) output += @"-opening.gif"; else output += @"-on.gif";
			return output;
		}
		
		static FileInfo GetImageFileInfoFromLib(String filename, bool cyladex, bool motor, string ImageIcon) {
			try {
				string dir;
				if (cyladex) {
					// Built-in images live under the application folder by category; user images
					// come from the shared library.
					dir = Application.StartupPath + @"\GUI Icons\Cyladex\" + ImageIcon;
				} else {
					dir = GetLibraryPathForIcon(ImageIcon);
				}
				if (File.Exists(dir + @"\" + filename)) {
					// An entry counts only when every state file exists, and the returned FileInfo
					// points at the primary state.
					if (motor) {
						if (!File.Exists(dir + @"\" + filename.Replace(@"-opening.gif", @"-opened.gif"))) return null;
						if (!File.Exists(dir + @"\" + filename.Replace(@"-opening.gif", @"-closed.gif"))) return null;
						if (!File.Exists(dir + @"\" + filename.Replace(@"-opening.gif", @"-closing.gif"))) return null;
					} else {
						if (!File.Exists(dir + @"\" + filename.Replace(@"-on.gif", @"-off.gif"))) return null;
					}
					return new FileInfo(dir + @"\" + filename);
				} else {
					return null;
				}
			} catch (System.Exception ex) {
				// Path and IO errors are treated as not found.
				return null;
			}
		}
		
		static FileInfo GetDefaultFileInfo(bool searchDefault, bool motor, string ImageIcon) {
			try {
				// The nested lookup passes false here, so defaults are searched at most one level
				// deep and a failed default lookup ends in null.
				if (! searchDefault) {
					throw new System.Exception();
				}
				string defImageName = "";
				switch (ImageIcon) {
					case "Audio":
						defImageName = @"Speaker007-S";
						break;
					case "Lights":
						defImageName = @"SpotLight001-S";
						break;
					case "Moods":
						defImageName = @"Mood001-S";
						break;
					case "Motors":
						// Motors picks its default according to the motor flag.
						if (motor) {
							defImageName = @"SunShade001-S";
							break;
						}
						else {
							defImageName = @"Curtain003-S";
							break;
						}
					case "Sensors":
						defImageName = @"Thermostat008-S";
						break;
					case "Urls":
						defImageName = @"Camera001-S";
						break;
					// Any other category, including an empty one, uses the wall socket default.
					default:
						defImageName = @"WallSocket001-S";
						break;
				}
				
				// Defaults always come from the built-in Cyladex folder, and searchDefault is
				// false so there is no further fallback.
				return GetImageFileInfo(false, defImageName, motor, true, ImageIcon);
			} catch (System.Exception ex) {
				// The failure is reported to the user and turned into null, which callers carry
				// inside FileInfoNotFoundInLibraryException.
				be.cyladex.nbtbase.usercontrols.TTMessageBox.Show("Failed to load image for GUI Item, PROSOFT Suite installation is probably corrupt. Try reinstalling PROSOFT Suite");
				return null;
			}
		}
		
		/// <summary>
		/// Returns true only when the primary state and every sibling state exist in the chosen
		/// folder.
		/// </summary>
		static bool CheckAllImageStatesInLibrary(string name, bool motor, bool cyladex, string ImageIcon) {
			string filename = GetImageFileName(name, motor);
			FileInfo fi = GetImageFileInfoFromLib(filename, cyladex, motor, ImageIcon);
			if (fi == null) return false; else return true;
		}
		
		internal static string GetFullImageNameFromInstance(string dir, string name, bool motor, bool cyladex, string ImageIcon) {
			string filename = GetImageNameForNbt(name, motor, cyladex, ImageIcon);
			int tempCount = 0;
			// Prefixes "T" one character at a time until the file exists, for example
			// ULLamp-on.gif, TULLamp-on.gif, TTULLamp-on.gif, capped at 100 tries.
			while (! File.Exists(dir + @"\" + filename) && tempCount < 100) {
				filename = "T" + filename;
				tempCount += 1;
			}
			// When the cap is reached, the unprefixed name is returned even though no such file
			// was found.
			if (tempCount == 100) filename = GetImageNameForNbt(name, motor, cyladex, ImageIcon);
			return(dir + @"\" + filename);
		}
		
		static void AddImageStateToLibrary(string filename, string libname) {
			try {
				FileInfo fi = new FileInfo(libname);
				// The library folder is created on the first copy, and existing library files are
				// overwritten.
				if (! System.IO.Directory.Exists(fi.DirectoryName)) System.IO.Directory.CreateDirectory(fi.DirectoryName);
				System.IO.File.Copy(filename,libname, true);
			} catch (System.Exception ex) {
				// Copy failures are shown to the user and not thrown, so callers go on with the
				// remaining states.
				be.cyladex.nbtbase.usercontrols.TTMessageBox.Show("Failed to copy GUI image to user library: " + libname);
			}
		}
		
		static bool CheckImageEqual(string fname, string lname, bool motor) {
			// The pairs mirror the internal import mapping: opened source with opened library
			// file, then opening, closed and closing; the first mismatch returns false.
			if (motor) {
				if (! CheckImageStateEqual(fname, lname.Replace(@"-opening.gif", @"-opened.gif"))) return false;
				else if (! CheckImageStateEqual(fname.Replace(@"-opened.gif", @"-opening.gif"), lname)) return false;
				else if (! CheckImageStateEqual(fname.Replace(@"-opened.gif", @"-closed.gif"),
				lname.Replace(@"-opening.gif", @"-closed.gif"))) return false;
				else return CheckImageStateEqual(fname.Replace(@"-opened.gif", @"-closing.gif"),
				lname.Replace(@"-opening.gif", @"-closing.gif"));
			} else {
				if (! CheckImageStateEqual(fname, lname)) return false;
				else if (File.Exists(fname.Replace(@"-on.gif", @"-off.gif"))) return CheckImageStateEqual(fname.Replace(@"-on.gif", @"-off.gif"),
				lname.Replace(@"-on.gif", @"-off.gif")); else return CheckImageStateEqual(fname,
				lname.Replace(@"-on.gif", @"-off.gif"));
			}
		}
		
		static bool CheckImageStateEqual(string filename, string libname) {
			// A missing or unreadable file throws here, and the callers' general catches turn that
			// into false.
			byte[] f = System.IO.File.ReadAllBytes(filename);
			byte[] l = System.IO.File.ReadAllBytes(libname);
			// Files match only when their lengths are equal and every byte is identical.
			if (f.Length == l.Length) {
				for (int i = 0; i < f.Length; i++) {
					if (f[i] != l[i]) {
						return false;
					}
				}
				return true;
			} else return false;
		}
		
		internal static List<Image> GetImages(String name, bool motor, string ImageIcon) {
			List<Image> output = new List<Image>();
			try {
				// Only the user library is searched; a miss throws, and the catch below leaves the
				// list empty.
				FileInfo tempFileInfo = GetImageFileInfo(false, name, motor, false, ImageIcon);
				output.Add(GetImageFromFileInfo(tempFileInfo));
				// The order is opening, opened, closed, closing for motors, and on, off otherwise.
				if (motor) {
					FileInfo stateFileInfo = new FileInfo(tempFileInfo.DirectoryName + @"\" + tempFileInfo.Name.Replace(@"-opening.gif", @"-opened.gif"));
					output.Add(GetImageFromFileInfo(stateFileInfo));
					stateFileInfo = new FileInfo(tempFileInfo.DirectoryName + @"\" + tempFileInfo.Name.Replace(@"-opening.gif", @"-closed.gif"));
					output.Add(GetImageFromFileInfo(stateFileInfo));
					stateFileInfo = new FileInfo(tempFileInfo.DirectoryName + @"\" + tempFileInfo.Name.Replace(@"-opening.gif", @"-closing.gif"));
					output.Add(GetImageFromFileInfo(stateFileInfo));
				} else {
					FileInfo temp1FileInfo = new FileInfo(tempFileInfo.DirectoryName + @"\" + tempFileInfo.Name.Replace(@"-on.gif", @"-off.gif"));
					output.Add(GetImageFromFileInfo(temp1FileInfo));
				}
			} catch (System.Exception ex) {
			}
			return output;
		}
	}
}
